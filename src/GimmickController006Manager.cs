using System;
using System.Collections.Generic;
using UnityEngine;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GimmickController006Manager : MonoBehaviour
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
    private static float[] answerList = new float[3] { 45f, 345f, 300f };

    /** 入力リスト */
    public float[] inputList = new float[answerList.Length];

    /** 左 */
    public GameObject left;
    /** 真ん中 */
    public GameObject center;
    /** 右 */
    public GameObject right;

    /** ボタンリスト */
    private List<GameObject> buttonList;
    /** 左 回転リスト */
    private static float[] moveList1 = new float[4] { 90f, 75f, 60f, 45f };
    /** 真ん中 回転リスト */
    private static float[] moveList2 = new float[5] { 30f, 15f, 0f, 345f, 330f };
    /** 右 回転リスト */
    private static float[] moveList3 = new float[4] { 315f, 300f, 285f, 270f };

    void Awake()
    {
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
                Debug.Log("GimmickController006 クリア");
            }
        }
    }

    /** ゲーム情報の読み込み */
    private void LoadStatusFromSaveData()
    {
        float[] loadInputListArray = PlayerPrefsX.GetFloatArray("SGMK006");
        if (loadInputListArray != null && loadInputListArray.Length > 0)
        {
            inputList[0] = loadInputListArray[0];
            inputList[1] = loadInputListArray[1];
            inputList[2] = loadInputListArray[2];

            left.transform.rotation = Quaternion.AngleAxis(inputList[0], Vector3.forward);
            center.transform.rotation = Quaternion.AngleAxis(inputList[1], Vector3.forward);
            right.transform.rotation = Quaternion.AngleAxis(inputList[2], Vector3.forward);
        }
        else
        {
            left.transform.rotation = Quaternion.AngleAxis(90f, Vector3.forward);
            center.transform.rotation = Quaternion.AngleAxis(0f, Vector3.forward);
            right.transform.rotation = Quaternion.AngleAxis(270f, Vector3.forward);
            inputList[0] = 90f;
            inputList[1] = 0f;
            inputList[2] = 270f;
            CheckAvailable();
        }
        PlayerPrefs.Save();
    }

    /** ゲームクリアのチェック */
    public bool CheckAvailable()
    {
        bool flag = true;
        for (int i = 0; i < inputList.Length && i < answerList.Length; i++)
        {
            if (!inputList[i].Equals(answerList[i]))
            {
                flag = false;
                break;
            }
        }
        //settings_save
        PlayerPrefsX.SetFloatArray("SGMK006", inputList);
        PlayerPrefs.Save();
        
        if (flag)
        {
            Debug.Log("GimmickController006 チェックOK");
            PlayerPrefs.DeleteKey("SGMK006");
            PlayerPrefs.Save();

            GameClear();
            GameManager.Instance.PlaySoundEffect("se_gimmick");
        }

        return flag;
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick1()
    {
        Debug.Log("OnButtonClick1");
        if(Mathf.Approximately(left.transform.eulerAngles.z, moveList1[0]))
        {
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[1]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[0], Vector3.forward);
            inputList[0] = moveList1[0];
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[2]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[1], Vector3.forward);
            inputList[0] = moveList1[1];
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[3]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[2], Vector3.forward);
            inputList[0] = moveList1[2];
        }
        CheckAvailable();
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick2()
    {
        Debug.Log("OnButtonClick2");
        if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[0]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[1], Vector3.forward);
            inputList[0] = moveList1[1];
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[1]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[2], Vector3.forward);
            inputList[0] = moveList1[2];
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[2]))
        {
            left.transform.rotation = Quaternion.AngleAxis(moveList1[3], Vector3.forward);
            inputList[0] = moveList1[3];
        }
        else if (Mathf.Approximately(left.transform.eulerAngles.z, moveList1[3]))
        {
        }
        CheckAvailable();
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick3()
    {
        Debug.Log("OnButtonClick3");
        if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[0]))
        {
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[1]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[0], Vector3.forward);
            inputList[1] = moveList2[0];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[2]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[1], Vector3.forward);
            inputList[1] = moveList2[1];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[3]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[2], Vector3.forward);
            inputList[1] = moveList2[2];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[4]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[3], Vector3.forward);
            inputList[1] = moveList2[3];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[5]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[4], Vector3.forward);
            inputList[1] = moveList2[4];
        }
        CheckAvailable();
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick4()
    {
        Debug.Log("OnButtonClick4");
        if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[0]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[1], Vector3.forward);
            inputList[1] = moveList2[1];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[1]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[2], Vector3.forward);
            inputList[1] = moveList2[2];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[2]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[3], Vector3.forward);
            inputList[1] = moveList2[3];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[3]))
        {
            center.transform.rotation = Quaternion.AngleAxis(moveList2[4], Vector3.forward);
            inputList[1] = moveList2[4];
        }
        else if (Mathf.Approximately(center.transform.eulerAngles.z, moveList2[4]))
        {
        }
        CheckAvailable();
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick5()
    {
        Debug.Log("OnButtonClick5");
        if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[0]))
        {
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[1]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[0], Vector3.forward);
            inputList[2] = moveList3[0];
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[2]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[1], Vector3.forward);
            inputList[2] = moveList3[1];
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[3]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[2], Vector3.forward);
            inputList[2] = moveList3[2];
        }
        CheckAvailable();
    }

    /** ボタン押下時の処理 */
    public void OnButtonClick6()
    {
        Debug.Log("OnButtonClick6");
        if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[0]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[1], Vector3.forward);
            inputList[2] = moveList3[1];
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[1]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[2], Vector3.forward);
            inputList[2] = moveList3[2];
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[2]))
        {
            right.transform.rotation = Quaternion.AngleAxis(moveList3[3], Vector3.forward);
            inputList[2] = moveList3[3];
        }
        else if (Mathf.Approximately(right.transform.eulerAngles.z, moveList3[3]))
        {
        }
        CheckAvailable();
    }
}
