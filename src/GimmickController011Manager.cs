/*
 * Keeps the state of a four-dial character puzzle: one select list per dial, the chosen index of
 * each dial in inputList, and the child buttons in hierarchy order. Awake records the children and
 * then restores the indexes saved under "SGMK011", redrawing each dial from the sprite atlas.
 * CheckAvailable compares the names picked by the stored indexes with the answer and saves the
 * indexes. Reset sets every dial back to index 0 and deletes the key. After GameClear, Update
 * waits about one second and then unlocks an item once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.U2D;

/// <summary>
/// The child at position i is treated as dial i and uses selectList i+1.
/// </summary>
public class GimmickController011Manager : MonoBehaviour
{
    //回答リスト
    private static string[] answerList = { "gimmick011_bt_o", "gimmick011_bt_i", "gimmick011_bt_ha", "gimmick011_bt_ra" };

    //選択リスト
    public string[] selectList1 = { "gimmick011_bt_a", "gimmick011_bt_ha", "gimmick011_bt_i", "gimmick011_bt_ka", "gimmick011_bt_mi", "gimmick011_bt_nu", "gimmick011_bt_o", "gimmick011_bt_ra", "gimmick011_bt_ta", "gimmick011_bt_yo" };
    /// <summary>
    /// All four lists hold the same names in the same order, so a sprite name maps to the same
    /// index whichever list is searched.
    /// </summary>
    public string[] selectList2 = { "gimmick011_bt_a", "gimmick011_bt_ha", "gimmick011_bt_i", "gimmick011_bt_ka", "gimmick011_bt_mi", "gimmick011_bt_nu", "gimmick011_bt_o", "gimmick011_bt_ra", "gimmick011_bt_ta", "gimmick011_bt_yo" };
    public string[] selectList3 = { "gimmick011_bt_a", "gimmick011_bt_ha", "gimmick011_bt_i", "gimmick011_bt_ka", "gimmick011_bt_mi", "gimmick011_bt_nu", "gimmick011_bt_o", "gimmick011_bt_ra", "gimmick011_bt_ta", "gimmick011_bt_yo" };
    public string[] selectList4 = { "gimmick011_bt_a", "gimmick011_bt_ha", "gimmick011_bt_i", "gimmick011_bt_ka", "gimmick011_bt_mi", "gimmick011_bt_nu", "gimmick011_bt_o", "gimmick011_bt_ra", "gimmick011_bt_ta", "gimmick011_bt_yo" };
    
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

    /// <summary>
    /// Every dial sprite is fetched from this atlas by name.
    /// </summary>
    [SerializeField]
    public SpriteAtlas spriteAtlasGimmick;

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
        return clear;
    }

    //クリア
    public void GameClear()
    {
        // Arms the countdown by lowering spaceTime from 1.0 to the 0.7 limit.
        spaceTime = spaceLimitTime;

        // Once this is set, buttons and reset stop responding.
        clear = true;
    }

    // Update
    void Update()
    {
        //チェック状態を判定
        if (clear)
        {
            // Counts down only while armed, from 0.7 at 0.7 per second.
            if (spaceTime <= spaceLimitTime)
            {
                // With this rate, zero is reached about one second after clearing.
                spaceTime -= spaceLimitTime * Time.deltaTime;
            }

            //スペース時間が0以下の場合
            if (spaceTime <= 0)
            {
                // Moving the value back above the limit stops further countdown, so the unlock and
                // log run once.
                spaceTime = 1.0f;

                //失われたアイテムを解放する
                SingletonMonoBehaviour<GameManager>.Instance.UnlockItem();

                //デバッグ
                Debug.Log("GimmickController011 クリア");
            }
        }
    }

    //入力リスト初期化
    public void InitializeInputList()
    {
        //子オブジェクトリストを初期化
        buttonList = new List<GameObject>();

        //子要素リストのループ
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
        int[] inputListFromSaveData = PlayerPrefsX.GetIntArray("SGMK011");

        //セーブデータが存在する場合
        if ((inputListFromSaveData != null) && (inputListFromSaveData.Length > 0))
        {
            //セーブされているリストに書き換える
            inputList = inputListFromSaveData;
        }

        //入力リスト数のループ
        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            //判定
            if(inputList[i] != 0)
            {
                //子オブジェクトのイメージコンポーネントを器取得
                Image compImage = buttonList[i].GetComponent<Image>();

                //変数にリストのスプライトを取得
                string spriteName = string.Empty;
                // A stored index of 0 is skipped, so those dials keep the sprite set in the scene.
                if(i == 0)
                {
                    // The dial's own list and saved index choose the sprite name.
                    spriteName = selectList1[inputList[i]];
                }
                else if(i == 1)
                {
                    // The second dial reads from selectList2.
                    spriteName = selectList2[inputList[i]];
                }
                else if (i == 2)
                {
                    // The third dial reads from selectList3.
                    spriteName = selectList3[inputList[i]];
                }
                else if (i == 3)
                {
                    // The fourth dial reads from selectList4.
                    spriteName = selectList4[inputList[i]];
                }
                
                //再格納
                compImage.sprite = spriteAtlasGimmick.GetSprite(spriteName);

                //スプライトの名前を変更する
                compImage.sprite.name = spriteName;
            }
        }
    }

    //リセットボタン処理
    public void OnButtonReset()
    {
        if (GetClearStatus()) { return; }

        //入力リスト数のループ
        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            //子オブジェクトのイメージコンポーネントを器取得
            Image compImage = buttonList[i].GetComponent<Image>();

            //変数にリストのスプライトを取得
            string spriteName = string.Empty;
            // Each dial is set to the first name of its list, which matches the stored index of 0.
            if (i == 0)
            {
                // The first dial goes back to the first name in selectList1.
                spriteName = selectList1[0];
            }
            else if (i == 1)
            {
                // The second dial goes back to the first name in selectList2.
                spriteName = selectList2[0];
            }
            else if (i == 2)
            {
                // The third dial goes back to the first name in selectList3.
                spriteName = selectList3[0];
            }
            else if (i == 3)
            {
                // The fourth dial goes back to the first name in selectList4.
                spriteName = selectList4[0];
            }

            //再格納
            compImage.sprite = spriteAtlasGimmick.GetSprite(spriteName);

            //スプライトの名前を変更する
            compImage.sprite.name = spriteName;

            //入力リストの数字をリセット
            inputList[i] = 0;
        }

        //セーブ情報を削除する
        PlayerPrefs.DeleteKey("SGMK011");

        //セーブを実行
        PlayerPrefs.Save();
    }

    //引数からボタンのインデックスを取得
    public int GetButtonIndexFromGameObject(Transform receivedTransform) {
        // A transform that is not a direct child yields 0, so it writes into the first dial's
        // slot.
        int retIndex = 0;

        //子オブジェクトリストのサイズでループ
        for (int i = 0; i < buttonList.Count; i++) {
            //ボタックから抜いたTransformと等しい場合
            if (receivedTransform.gameObject == buttonList[i]) {
                //ローカル変数にインデックスを代入
                retIndex = i;
                
                // Stops at the first matching child.
                break;
            }
        }

        // The index follows the child order Awake recorded.
        return retIndex;
    }

    //アイコンリストから番号を取得
    public int GetSelectListIndexFromString(string receivedString)
    {
        // A name found in no list gives 0.
        int retIndex = 0;

        //選択リストのサイズでループ
        for (int i = 0; i < selectList1.Length; i++)
        {
            //文字列と等しい場合
            if (receivedString.Equals(selectList1[i]))
            {
                //ローカル変数にインデックスを代入
                retIndex = i;

                // selectList1 is searched first, so with identical lists the later loops are only
                // reached when the name is missing there.
                return retIndex;
            }
        }

        //選択リストのサイズでループ
        for (int i = 0; i < selectList2.Length; i++)
        {
            //文字列と等しい場合
            if (receivedString.Equals(selectList2[i]))
            {
                //ローカル変数にインデックスを代入
                retIndex = i;

                // Reached only if the name is missing from selectList1.
                return retIndex;
            }
        }

        //選択リストのサイズでループ
        for (int i = 0; i < selectList3.Length; i++)
        {
            //文字列と等しい場合
            if (receivedString.Equals(selectList3[i]))
            {
                //ローカル変数にインデックスを代入
                retIndex = i;

                // Reached only if the name is missing from the first two lists.
                return retIndex;
            }
        }

        //選択リストのサイズでループ
        for (int i = 0; i < selectList4.Length; i++)
        {
            //文字列と等しい場合
            if (receivedString.Equals(selectList4[i]))
            {
                //ローカル変数にインデックスを代入
                retIndex = i;

                // Reached only if the name is missing from the first three lists.
                return retIndex;
            }
        }

        // No list contained the name.
        return retIndex;
    }

    //回答を行う
    public bool CheckAvailable()
    {
        //戻り値
        bool ret = true;

        // With the shown lists, the answer means indexes 6, 2, 1, 7. This needs at least four
        // entries in inputList, each in range for its list.
        if (!selectList1[inputList[0]].Equals(answerList[0]) || !selectList2[inputList[1]].Equals(answerList[1])
            || !selectList3[inputList[2]].Equals(answerList[2]) || !selectList4[inputList[3]].Equals(answerList[3]))
        {
            // Any dial showing a name other than the answer fails the check.
            ret = false;
        }

        // The indexes are saved even when the answer is wrong, so the dials come back in this
        // position on the next load.
        PlayerPrefsX.SetIntArray("SGMK011", inputList);

        //セーブを実行
        PlayerPrefs.Save();
        
        //戻り値
        return ret;
    }
}
