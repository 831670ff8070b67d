using System;
using System.Collections.Generic;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GimmickController008Manager : MonoBehaviour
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
    public string[] answerList = new string[6] { "Gimmick008Button2", "Gimmick008Button1", "Gimmick008Button3", "Gimmick008Button5", "Gimmick008Button6", "Gimmick008Button4" };
    /** 入力リスト */
    public List<string> inputList;
    /** 点滅フラグ */
    public bool blinkFlag;
    /** ボタン */
    public List<GameObject> buttonList;
    /** SpriteAtlas */
    [SerializeField]
    public SpriteAtlas spriteAtlasGimmick;

    void Awake()
    {
        buttonList = new List<GameObject>();
        foreach (Transform buttonTransform in transform)
        {
            buttonList.Add(buttonTransform.gameObject);
        }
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

    public void InitializeInputList()
    {
        if (inputList != null)
        {
            inputList.Clear();
            inputList = null;
        }
        inputList = new List<string>();
    }
    
    void Start()
    {
        InitializeInputList();
    }

    /** ゲームクリアのチェック */
    public bool CheckAvailable()
    {
        bool flag = true;
        for (int i = 0; i < inputList.Count && i < answerList.Length; i++)
        {
            if (!inputList[i].Equals(answerList[i]))
            {
                flag = false;
                break;
            }
        }
        inputList.Clear();
        inputList = null;
        return flag;
    }
}
