using System;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GimmickController007 : MonoBehaviour
{
    /** ギミック007 親オブジェクト */
    private GimmickController007Manager gimmickController007Manager;
    /** ボタンイメージ */
    public Image buttonImage;

    void Awake()
    {
        gimmickController007Manager = transform.parent.GetComponent<GimmickController007Manager>();

        if (buttonImage != null) buttonImage.sprite.name = gimmickController007Manager.buttonOffFileName;
    }

    /** ボタンクリック時処理 */
    public void OnButtonClick()
    {
        // クリア済の場合は処理しない
        if (gimmickController007Manager.GetClearStatus()) return;
        string fileName = string.Empty;
        int buttonIndex = gimmickController007Manager.GetButtonIndexFromGameObject(buttonImage.transform);
        if (buttonImage.sprite.name.Equals(gimmickController007Manager.buttonOffFileName))
        {
            fileName = gimmickController007Manager.buttonOnFileName;
            gimmickController007Manager.inputList[buttonIndex] = true;
        }
        else
        {
            fileName = gimmickController007Manager.buttonOffFileName;
            gimmickController007Manager.inputList[buttonIndex] = false; 
        }
        // 状態変更 ボタン押下時画像反映
        buttonImage.sprite = gimmickController007Manager.spriteAtlasGimmick.GetSprite(fileName);
        buttonImage.sprite.name = fileName;

        // ゲーム状態のチェック
        if (gimmickController007Manager.CheckAvailable())
        {
            // セーブデータ更新
            PlayerPrefs.DeleteKey("SGMK007");
            PlayerPrefs.Save();

            gimmickController007Manager.GameClear();
            GameManager.Instance.PlaySoundEffect("se_gimmick");
        }
    }
}
