/*
 * Runs a number-entry puzzle whose digits are shown on the child objects' Text components and
 * checked against a fixed answer of 6, 4, 6. Awake first collects the children into buttonList and
 * then loads the saved digits from the "SGMK009" key, so that order must be kept, because loading
 * writes into those children. Each CheckAvailable call saves the current digits whether or not
 * they match. OnButtonReset zeroes the digits and deletes the key. After GameClear, Update runs a
 * short countdown and then asks GameManager to unlock an item.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickController009Manager : MonoBehaviour
{
    //回答リスト
    private static int[] answerList = { 6, 4, 6 };

    //入力リスト
    public int[] inputList = new int[answerList.Length];

    //クリア状態
    private bool clear = false;

    //スペース時間
    private float spaceTime = 1.0f;

    //スペース時間制限
    private float spaceLimitTime = 0.7f;

    //子オブジェクトリスト
    private List<GameObject> buttonList;

    //Awake
    void Awake()
    {
        //入力リストの初期化
        InitializeInputList();

        //セーブデータの読み込み
        LoadStatusFromSaveData();
    }

    //クリア状態を取得
    public bool GetClearStatus()
    {
        // Other scripts read this to ignore input once the puzzle is solved.
        return clear;
    }

    //クリア
    public void GameClear()
    {
        // Dropping spaceTime from its initial 1.0 to the limit of 0.7 is what arms the countdown
        // in Update, since Update only decrements while spaceTime is at or below the limit.
        spaceTime = spaceLimitTime;

        clear = true;
    }

    // Update
    void Update()
    {
        //チェック状態を判定
        if (clear)
        {
            // The time drains at 0.7 per second from 0.7, so UnlockItem fires about one second
            // after clearing.
            if (spaceTime <= spaceLimitTime)
            {
                spaceTime -= spaceLimitTime * Time.deltaTime;
            }

            //スペース時間が0以下の場合
            if (spaceTime <= 0)
            {
                // Setting 1.0 puts the value above the limit, which stops the countdown, so
                // UnlockItem runs once for each GameClear call even though clear stays true.
                spaceTime = 1.0f;
                
                //失われたアイテムを解放する
                SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();
            }
        }
    }

    //入力リスト初期化
    public void InitializeInputList()
    {
        //子オブジェクトリストを初期化
        buttonList = new List<GameObject>();

        //子オブジェクト数のループ
        foreach (Transform t in transform)
        {
            //子オブジェクトをリストに追加
            buttonList.Add(t.gameObject);
        }
    }

    //セーブデータから状態を読み込む
    private void LoadStatusFromSaveData()
    {
        //セーブデータから状態を読み込む
        int[] inputListFromSaveData = PlayerPrefsX.GetIntArray("SGMK009");

        //セーブデータが存在する場合
        if ((inputListFromSaveData != null) && (inputListFromSaveData.Length > 0))
        {
            //セーブされているリストに書き換える
            inputList = inputListFromSaveData;
        }

        //入力リスト数のループ
        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            //子オブジェクトのテキストコンポーネントを器取得
            Text compText = buttonList[i].GetComponentInChildren<Text>();

            //数字を代入
             compText.text = inputList[i].ToString();
        }
    }
    
    //リセットボタン処理
    public void OnButtonReset()
    {
        // Reset is ignored after clearing, so the solved digits stay on screen.
        if (GetClearStatus()) { return; }

        //入力リスト数のループ
        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            //子オブジェクトのテキストコンポーネントを器取得
            Text compText = buttonList[i].GetComponentInChildren<Text>();

            //数字をリセット
            compText.text = "0";

            //入力リストの数字をリセット
            inputList[i] = 0;
        }

        //セーブ情報を削除する
        PlayerPrefs.DeleteKey("SGMK009");

        //セーブを実行
        PlayerPrefs.Save();
    }

    //引数からボタンのインデックスを取得
    public int GetButtonIndexFromGameObject(Transform receivedTransform) {
        // If the transform is not a direct child, the result is 0, which is the same as the first
        // button.
        int retIndex = 0;

        //子オブジェクトリストのサイズでループ
        for (int i = 0; i < buttonList.Count; i++) {
            //ボタックから抜いたTransformと等しい場合
            if (receivedTransform.gameObject == buttonList[i]) {
                //ローカル変数にインデックスを代入
                retIndex = i;

                break;
            }
        }

        // The index is the child's position in the hierarchy order that Awake recorded.
        return retIndex;
    }

    //回答を行う
    public bool CheckAvailable()
    {
        //戻り値
        bool ret = true;

        //入力リスト数の分ループ
        for (int i = 0; i < inputList.Length && i < answerList.Length; i++)
        {
            //値が違う場合
            if (inputList[i] != answerList[i])
            {
                // The loop stops at the first mismatch and compares only up to the shorter of the
                // two arrays, so a saved array of a different length changes what is checked.
                ret = false;

                break;
            }
        }

        // Wrong answers are saved too, so the last entered digits are restored on the next load.
        PlayerPrefsX.SetIntArray("SGMK009", inputList);

        //セーブを実行
        PlayerPrefs.Save();

        //戻り値
        return ret;
    }
}
