using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GimmickController009 : MonoBehaviour
{
    /** ギミック009 親オブジェクト */
    private GimmickController009Manager gimmickController009Manager;
    //ボタンテキスト */
    public Text buttonText;

    void Awake()
    {
        gimmickController009Manager = transform.parent.GetComponent<GimmickController009Manager>();
    }

    /** ボタンクリック時処理 */
    public void OnButtonClick()
    {
        // クリア済の場合は処理しない
        if (gimmickController009Manager.GetClearStatus()) return;

        int num = int.Parse(buttonText.text);
        if (num >= 9)
        {
            num = 0;
        }else
        {
            num += 1;
        }
        int btnNum = gimmickController009Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
        gimmickController009Manager.inputList[btnNum] = num;
        buttonText.text = num.ToString();
        if (gimmickController009Manager.CheckAvailable())
        {
            PlayerPrefs.DeleteKey("SGMK009");
            PlayerPrefs.Save();

            gimmickController009Manager.GameClear();
            GameManager.Instance.PlaySoundEffect("se_gimmick");
        }
    }
}
