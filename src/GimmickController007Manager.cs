using System.Collections.Generic;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GimmickController007Manager : MonoBehaviour
{
    /** ゲームクリア */
    private bool clear = false;
    /** クリアステータスの取得 */
    public bool GetClearStatus()
    {
        return clear;
    }
    /** ゲームクリア */
    public void GameClear()
    {
        spaceTime = spaceLimitTime;
        clear = true;
    }
    /** クリア後の待機秒数 */
    private float spaceTime = 1f;
    /** クリア後の待機開始秒数 */
    private float spaceLimitTime = 0.7f;
    /** 抜き出しリスト */
    private static bool[] answerList = new bool[25]
        { false, true,  true, true, true
        , true,  false, false, false, false
        , true,  true,  true, true, false
        , true,  false, false, false, true
        , false, true,  true, true, false};
    /** 入力リスト */
    public bool[] inputList = new bool[answerList.Length];
    /** ボタン */
    private List<GameObject> buttonList;
    /** 未点灯時の画像ファイル名 */
    public string buttonOffFileName = "gimmick007_bt_off";
    /** 点灯時の画像ファイル名 */
    public string buttonOnFileName = "gimmick007_bt_on";
    /** SpriteAtlas */
    [SerializeField]
    public SpriteAtlas spriteAtlasGimmick;

    void Start()
    {
        InitializeInputList();
        LoadStatusFromSaveData();
    }
    
    /** 画面更新時処理 */
    private void Update()
    {
        //ゲームクリアだった場合
        if (clear)
        {
            if (spaceTime <= spaceLimitTime)
            {
                spaceTime -= spaceLimitTime * Time.deltaTime;
            }
            if (spaceTime <= 0)
            {
                spaceTime = 1;
                GameManager.Instance.UnlockItem();
            }
        }
    }

    /** 構成図リストへ代入 */
    public void InitializeInputList()
    {
        buttonList = new List<GameObject>();
        foreach (Transform buttonTransform in transform)
        {
            buttonList.Add(buttonTransform.gameObject);
        }
    }

    /** ゲーム情報の読み込み */
    private void LoadStatusFromSaveData()
    {
        bool[] loadInputListArray = PlayerPrefsX.GetBoolArray("SGMK007");
        if (loadInputListArray != null && loadInputListArray.Length > 0)
        {
            inputList = loadInputListArray;
        }
        for (int i = 0; i < inputList.Length && i < buttonList.Count; i++)
        {
            if (inputList[i])
            {
                Image buttonImage = buttonList[i].GetComponent<Image>();
                buttonImage.sprite = spriteAtlasGimmick.GetSprite(buttonOnFileName);
                buttonImage.sprite.name = buttonOnFileName;
            }
        }
    }
    /** リセット ボタン押下 */
    public void OnButtonReset()
    {
        // クリア済の場合は処理しない
        if (GetClearStatus()) return;
        for (int i = 0; i < buttonList.Count; i++)
        {
            Image buttonImage = buttonList[i].GetComponent<Image>();
            buttonImage.sprite = spriteAtlasGimmick.GetSprite(buttonOffFileName);
            buttonImage.sprite.name = buttonOffFileName;
            inputList[i] = false;
        }
        PlayerPrefs.DeleteKey("SGMK007");
        PlayerPrefs.Save();
    }

    /** オブジェクトからボタン番号を取得 */
    public int GetButtonIndexFromGameObject(Transform receivedTransform)
    {
        int rNum = 0;
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (receivedTransform.gameObject == buttonList[i])
            {
                rNum = i;
                break;
            }
        }
        return rNum;
    }

    /** ゲームクリアのチェック */
    public bool CheckAvailable()
    {
        bool flag = true;
        for (int i = 0; i < inputList.Length && i < answerList.Length; i++)
        {
            if (inputList[i] != answerList[i])
            {
                flag = false;
                break;
            }
        }

        //save
        PlayerPrefsX.SetBoolArray("SGMK007", inputList);
        PlayerPrefs.Save();
        return flag;
    }
}
