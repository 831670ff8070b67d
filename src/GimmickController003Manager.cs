/*
 * Manages a color grid puzzle whose buttons are this object's direct children. inputList holds one
 * palette index per button and CheckAvailable compares it with answerNumberList, saving it under
 * "SGMK003" each time. Awake collects the buttons and then repaints them from saved data.
 * OnButtonReset paints every button white and deletes the save. After GameClear, Update waits
 * about a second and then asks GameManager to unlock an item.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class GimmickController003Manager : MonoBehaviour {
  bool clear;
  List<GameObject> buttonList;

  /// <summary>
  /// Clicks cycle through this order, and index 0 also means unset.
  /// </summary>
  public Color[] selectList = new Color[] { Color.white     //白
    , new Color(0.4f, 0.4f, 0.4f, 1)//灰色
    , Color.black                   //黒
    , Color.red                     //赤
    , Color.blue                    //青
    , new Color(1.0f, 1.0f, 0.0f, 1.0f)//黄
    , new Color(0.0f, 0.851f, 0.0f, 1.0f)//緑
    , new Color(0.498f, 0.0f, 1.0f, 1.0f)//紫
    , new Color(0.4f, 0.2f, 0.0f, 1) //茶色
  };

  /// <summary>
  /// Static initializers run before instance initializers, so this array gets the answer's length
  /// of 9.
  /// </summary>
  public int[] inputList = new int[answerNumberList.Length];

  private static int[] answerNumberList = new int[] { 3
    , 2
    , 5
    , 4
    , 7
    , 6
    , 8
    , 0
    , 1
  };

  private float spaceTime = 1.0f;
  private float spaceLimitTime = 0.7f;

  void Awake() {
    InitializeInputList();
    // Must follow InitializeInputList because loading indexes buttonList.
    LoadStatusFromSaveData();
  }

  public bool GetClearStatus() {
    return clear;
  }

  public void GameClear() {
    spaceTime = spaceLimitTime;
    clear = true;
  }
    
  // Update is called once per frame
  void Update() {
    if ( clear ) {
      if ( spaceTime <= spaceLimitTime ) {
        spaceTime -= spaceLimitTime * Time.deltaTime;
      }

      if ( spaceTime <= 0.0f ) {
        spaceTime = 1.0f;
        GameManager.Instance.UnlockItem();
        Debug.Log("GimmickController003 クリア");
      }
    }
  }

  public void InitializeInputList() {
    buttonList = new List<GameObject>();
    // Child order fixes each button's slot in inputList.
    foreach (Transform child in transform) {
      buttonList.Add(child.gameObject);
    }
  }

  private void LoadStatusFromSaveData() {
    int[] loadData = PlayerPrefsX.GetIntArray("SGMK003");
    if ( loadData != null && loadData.Length > 0 ) {
      inputList = loadData;
    }

    for ( int number = 0; number < inputList.Length && number < buttonList.Count; number++ ) {
      // Zero entries keep their existing color rather than being repainted white.
      if ( inputList[number] != 0 ) {
        Image buttonImage = buttonList[number].GetComponent<Image>();
        buttonImage.color = selectList[inputList[number]];
      }
    }
  }

  public void OnButtonReset() {
    if ( GetClearStatus() ) {
      return;
    }

    for ( int number = 0; number < inputList.Length && number < buttonList.Count; number++ ) {
      Image buttonImage = buttonList[number].GetComponent<Image>();

      buttonImage.color = selectList[0];
      inputList[number] = 0;
    }

    PlayerPrefs.DeleteKey("SGMK003");
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Returns 0 when nothing matches, so an unknown transform maps to the first button.
  /// </summary>
  public int GetButtonIndexFromGameObject(Transform receivedTransform) {
    int receivedNumber = 0;
    for ( int number = 0; number < buttonList.Count; number++ ) {
      if ( receivedTransform.gameObject == buttonList[number] ) {
        receivedNumber = number;
        break;
      }
    }

    return receivedNumber;
  }

  /// <summary>
  /// An unmatched color yields 0.
  /// </summary>
  public int GetSelectListIndexFromColor(Color receivedColor) {
    int receivedNumber = 0;
    for ( int number = 0; number < selectList.Length; number++ ) {
      if ( receivedColor == selectList[number] ) {
        receivedNumber = number;
        break;
      }
    }

    return receivedNumber;
  }

  public bool CheckAvailable() {
    bool checkResult = true;
    for ( int number = 0; number < inputList.Length && number < answerNumberList.Length; number++ ) {
      if ( inputList[number] != answerNumberList[number] ) {
        checkResult = false;
        break;
      }
    }

    // Saves on every check, so each click is persisted.
    PlayerPrefsX.SetIntArray("SGMK003", inputList); // データの保存
    PlayerPrefs.Save();
    return checkResult;
  }
}
