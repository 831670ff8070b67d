/*
 * Holds the shared state for the order puzzle: the answer sequence of seven left and right names,
 * the list of names entered so far, the blink flag and the clear flag. The child buttons write
 * into these fields directly and call CheckAvailable once the list is full. After GameClear,
 * Update counts down about one second and then unlocks an item.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController010Manager : MonoBehaviour{
    //選択リスト
    public string[] selectList = { "gimmick010_bt_left", "gimmick010_bt_right" };
    //回答リスト
    public string[] answerList = { "gimmick010_bt_left", "gimmick010_bt_right", "gimmick010_bt_right", "gimmick010_bt_left", "gimmick010_bt_left", "gimmick010_bt_right", "gimmick010_bt_right" };
    //ボタンインデックス
    public int buttonIndex;
    //回答入力リスト
    public List<string> inputList;
    //ブリンクしているか
    public bool blinkFlag;

    //クリア状態
    private bool clear = false;

    //スペース時間
    private float spaceTime = 1.0f;

    //スペース時間制限
    private float spaceLimitTime = 0.7f;

    // Awake
    void Awake() {
        //ボタンインデックス
        buttonIndex = 0;
    }

    //クリア状態を取得
    public bool GetClearStatus() {
        // Buttons check this before recording a click.
        return clear;
    }

    //クリア
    public void GameClear() {
        // Arms the countdown in Update by lowering spaceTime from 1.0 to 0.7.
        spaceTime = spaceLimitTime;

        clear = true;
    }

    // Update
    void Update() {
        //チェック状態を判定
        if (clear) {
            if (spaceTime <= spaceLimitTime) {
                // At 0.7 per second from 0.7, the time reaches zero after about one second.
                spaceTime -= spaceLimitTime * Time.deltaTime;
            }

            //スペース時間が0以下の場合
            if (spaceTime <= 0) {
                // Moving the value back above 0.7 stops the countdown, so the unlock fires once.
                spaceTime = 1.0f;

                //失われたアイテムを解放する
                SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
            }
        }
    }

    //入力リスト初期化
    public void InitializeInputList() {
        //ボタンインデックス
        buttonIndex = 0;

        //インプットリストが取得されている場合
        if (inputList != null) {
            inputList.Clear();
            // A new list replaces the old one, and the button index returns to 0.
            inputList = null;
        }

        //回答入力リスト
        inputList = new List<string>();
    }

    //Start
    void Start() {
        // Runs after Awake, so inputList exists before the first click can add to it.
        InitializeInputList();
    }
    
    //回答を行う
    public bool CheckAvailable() {
        //戻り値
        bool retBool = true;

        //inputListのインデックスの長さ分ループし、間違った回答以外はtrueを返す
        for (int i = 0; i < inputList.Count && i < answerList.Length; i++) {
            //判別する値が等しくない場合
            if (!inputList[i].Equals(answerList[i])) {
                //不正解
                retBool = false;

                // The first mismatching name decides the result.
                break;
            }
        }

        //入力リストを破棄する
        inputList.Clear();
        // CheckAvailable leaves inputList null on both outcomes, so InitializeInputList must run
        // before the next Add; the button does this after a wrong answer.
        inputList = null;

        //戻り値を返す
        return retBool;
    }
}
