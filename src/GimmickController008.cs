using System;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GimmickController008 : MonoBehaviour
{
    /** ギミック008 親オブジェクト */
    private GimmickController008Manager gimmickController008Manager;
    /** ボタンイメージ */
    public Image buttonImage;
    private const float defaultAllTimeOut = 0.5f;
    private const float defaultAllTimeElapsed = 0f;
    private float allTimeOut = defaultAllTimeOut;
    private float allTimeElapsed = defaultAllTimeElapsed;
    private const float defaultTimeOut = 0.07f;
    private const float defaultTimeElapsed = 0f;
    private float timeOut = defaultTimeOut;
    private float timeElapsed = defaultTimeElapsed;

    void Awake()
    {
        gimmickController008Manager = transform.parent.GetComponent<GimmickController008Manager>();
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
        if (gimmickController008Manager.blinkFlag)
        {
            if (buttonImage.color != new Color(0.5f, 0f, 0f, 0.5f))
                buttonImage.color = new Color(0.5f, 0f, 0f, 0.5f);

            timeElapsed += Time.deltaTime;
            if (timeElapsed >= timeOut)
            {
                buttonImage.enabled = (!buttonImage.enabled);
                timeElapsed = defaultTimeElapsed;
            }
            allTimeElapsed += Time.deltaTime;
            if (allTimeElapsed >= allTimeOut)
            {
                allTimeElapsed = defaultAllTimeElapsed;
                for(int i = 0; i < gimmickController008Manager.buttonList.Count; i++)
                {
                    Image buttonCheckImage = gimmickController008Manager.buttonList[i].GetComponent<Image>();
                    buttonCheckImage.sprite = gimmickController008Manager.spriteAtlasGimmick.GetSprite("gimmick008_bt_off");
                    buttonCheckImage.sprite.name = "gimmick008_bt_off";
                }
                gimmickController008Manager.blinkFlag = false;
            }
        }
        else
        {
            if (buttonImage.color != new Color(1f, 1f, 1f, 1f))
                buttonImage.color = new Color(1f, 1f, 1f, 1f);

            if (!buttonImage.enabled)
                buttonImage.enabled = true;

            InitializeBlinkTime();
        }
    }

    /** ボタンクリック時処理 */
    public void OnButtonClick()
    {
        // クリア済の場合は処理しない
        if (gimmickController008Manager.GetClearStatus()) return;
        if (buttonImage.sprite.name.Equals("gimmick008_bt_on")) return;
        if (gimmickController008Manager != null && gimmickController008Manager.inputList != null)
        {
            gimmickController008Manager.inputList.Add(buttonImage.name);

            // 状態変更 ボタン押下時画像反映
            buttonImage.sprite = gimmickController008Manager.spriteAtlasGimmick.GetSprite("gimmick008_bt_on");
            buttonImage.sprite.name = "gimmick008_bt_on";

            if(gimmickController008Manager.inputList.Count >= gimmickController008Manager.answerList.Length)
            {
                // ゲーム状態のチェック
                if (gimmickController008Manager.CheckAvailable())
                {
                    gimmickController008Manager.GameClear();
                    GameManager.Instance.PlaySoundEffect("se_gimmick");
                }
                else
                {
                    gimmickController008Manager.blinkFlag = true;
                    gimmickController008Manager.InitializeInputList();
                }
            }
        }
    }
}
