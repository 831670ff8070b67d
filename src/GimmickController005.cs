using System;
using System.Collections.Generic;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GimmickController005 : MonoBehaviour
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

    /** アクションタイム */
    private float actionTime = 1f;
    /** 最大入力数 */
    public static int MAX_ACTION_COUNT = 6;
    /** 入力リスト */
    private int[] inputList = new int[3] { 0, 0, 0 };
    /** 入力 ボタン名リスト*/
    public List<string> inputButtonList;
    /** 抜き出しリスト */
    private int[] answerList = new int[3] { 2, 2, 2 };
    /** 正解 ボタン名リスト*/
    public string[] answerButtonList = new string[] { "Gimmick005ButtonCenter", "Gimmick005ButtonLeft", "Gimmick005ButtonRight", "Gimmick005ButtonLeft", "Gimmick005ButtonCenter", "Gimmick005ButtonRight"};
    /** 押し間違えたら非表示オブジェクト */
    public GameObject containerImageObject;
    /** 点滅開始フラグ */
    private bool blinkFlag = false;
    private const float defaultAllTimeOut = 0.5f;
    private const float defaultAllTimeElapsed = 0f;
    private float allTimeOut = defaultAllTimeOut;
    private float allTimeElapsed = defaultAllTimeElapsed;
    private const float defaultTimeOut = 0.07f;
    private const float defaultTimeElapsed = 0f;
    private float timeOut = defaultTimeOut;
    private float timeElapsed = defaultTimeElapsed;
    /** ボタンイメージ */
    public Image flinkImage;
    /** ボタンリスト */
    public List<GameObject> buttonList;
    /** アクションフラグ */
    private bool action = false;

    void Awake()
    {
        containerImageObject.SetActive(false);
        action = false;
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener(OnPointerDown);
        trigger.triggers.Add(entry);
    }

    void Start()
    {
        InitProcess();    
    }

    /** 開始時の処理 */
    private void InitProcess()
    {
        for (int i = 0; i < inputList.Length; i++)
        {
            inputList[i] = 0;
        }
        inputButtonList.Clear();
    }

    /** 点滅時間の初期化 */
    private void InitializeBlinkTime()
    {
        if (allTimeOut != defaultAllTimeOut) allTimeOut = defaultAllTimeOut;
        if (allTimeElapsed != defaultAllTimeElapsed) allTimeElapsed = defaultAllTimeElapsed;
        if (timeOut != defaultTimeOut) timeOut = defaultTimeOut;
        if (timeElapsed != defaultTimeElapsed) timeElapsed = defaultTimeElapsed;
    }

    /** 画面更新時処理 */
    private void Update()
    {
        if (action)
        {
            if (actionTime <= 0.7f)
            {
                actionTime -= 0.7f * Time.deltaTime;
            }
            if(actionTime <= 0)
            {
                containerImageObject.SetActive(false);
                action = false;
                actionTime = 1;
                if (CheckAvailable())
                {
                    GameClear();
                    GameManager.Instance.PlaySoundEffect("se_gimmick");
                }
                else
                {
                    // ボタンの入力が６回行っているかの判定
                    int sum = 0;
                    for (int i = 0; i < inputList.Length; i++)
                    {
                        sum = sum + inputList[i];
                    }
                    if (sum >= MAX_ACTION_COUNT)
                    {
                        InitProcess();
                        blinkFlag = true;
                    }
                }
            }
        }
        else if(blinkFlag)
        {
            if(flinkImage.color != new Color(1f, 0f, 0f, 0.5f))
                flinkImage.color = new Color(1f, 0f, 0f, 0.5f);

            timeElapsed += Time.deltaTime;
            if (timeElapsed >= timeOut)
            {
                flinkImage.enabled = (!flinkImage.enabled);
                timeElapsed = defaultTimeElapsed;
            }
            allTimeElapsed += Time.deltaTime;
            if (allTimeElapsed >= allTimeOut)
            {
                allTimeElapsed = defaultAllTimeElapsed;
                blinkFlag = false;
            }
        }
        else
        {
            if (flinkImage.color != new Color(1f, 0f, 0f, 0f))
                flinkImage.color = new Color(1f, 0f, 0f, 0f);

            if (!flinkImage.enabled)
                flinkImage.enabled = true;

            InitializeBlinkTime();
        }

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

    /** ゲームクリアのチェック */
    private bool CheckAvailable()
    {
        bool flag = true;
        for (int i = 0; i < inputList.Length; i++)
        {
            if (inputList[i] != answerList[i])
            {
                flag = false;
                break;
            }
        }
        for (int j = 0; j < inputButtonList.Count && j < answerButtonList.Length; j++)
        {
            if (!inputButtonList[j].Equals(answerButtonList[j]))
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /** ボタンのクリック処理 */
    public void OnPointerDown(BaseEventData eventData)
    {
        // クリア済の場合は処理しない
        if (GetClearStatus()) return;

        // アクションとして、ボタンアニメーションが走っていないかを判定
        if (!action && !blinkFlag)
        {
            PointerEventData ped = eventData as PointerEventData;
            Vector2 mpos = Camera.main.ScreenToWorldPoint(ped.position);
            int mask = 1 << LayerMask.NameToLayer("GimmickPopup");
            Collider2D collider2D = Physics2D.OverlapPoint(mpos, mask);
            if (collider2D)
            {
                for (int i = 0; i < buttonList.Count; i++)
                {
                    GameObject buttonObj = buttonList[i];
                    if (buttonObj.name.Equals(collider2D.transform.name))
                    {
                        //入力が確定した場合
                        //* コンテナイメージを表示
                        containerImageObject.SetActive(true);

                        //* 入力値を記録する
                        inputList[i]++;
                        inputButtonList.Add(buttonObj.name);

                        //* コンテナイメージの表示範囲を調整
                        Vector3 fixedContainerPos = new Vector3(buttonList[i].transform.position.x, containerImageObject.transform.position.y, containerImageObject.transform.position.z);
                        containerImageObject.transform.position = fixedContainerPos;

                        GameManager.Instance.PlaySoundEffect("se_bell");
                        action = true;
                        actionTime = 0.7f;

                        break;
                    }
                }
            }
        }
    }
}
