/*
 * Manages a character puzzle whose buttons are this object's direct children. inputList holds an
 * index into selectList for each button, and CheckAvailable compares the selected characters with
 * answerList, saving the indices under "SGMK004". Awake gathers the buttons and then restores
 * their labels from saved data. OnButtonReset sets every label to the first character and deletes
 * the save. After GameClear, Update waits about a second and then asks GameManager to unlock an
 * item.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class GimmickController004Manager : MonoBehaviour {
  bool clear;
  List<GameObject> buttonList;
  /// <summary>
  /// Static, so it is initialized before inputList below, which gets the answer length of 5.
  /// </summary>
  private static string[] answerList = new string []{ "ふ", "し", "あ", "わ", "せ" };

  /// <summary>
  /// Order of the click cycle; index 0 is the reset value.
  /// </summary>
  public string[] selectList = new string[] { "あ", "う", "く", "し", "せ", "ち", "な", "は", "ふ", "ま", "よ", "る", "わ" };
  public int[] inputList = new int[answerList.Length];

  private float spaceTime = 1.0f;
  private float spaceLimitTime = 0.7f;

  void Awake() {
    InitializeInputList();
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
      }
    }
  }

  public void InitializeInputList() {
    buttonList = new List<GameObject>();
    foreach (Transform child in transform) {
      buttonList.Add(child.gameObject);
    }
  }

  private void LoadStatusFromSaveData() {
    int[] loadData = PlayerPrefsX.GetIntArray("SGMK004");
    if ( loadData != null && loadData.Length > 0 ) {
      inputList = loadData;
    }

    for ( int number = 0; number < inputList.Length && number < buttonList.Count; number++ ) {
      // Every label is rewritten, zeros included, so index 0 shows the first character.
      Text buttonText = buttonList[number].GetComponentInChildren<Text>();
      buttonText.text = selectList[inputList[number]];
    }
  }

  public void OnButtonReset() {
    if ( GetClearStatus() ) {
      return;
    }

    for ( int number = 0; number < inputList.Length && number < buttonList.Count; number++ ) {
      Text buttonText = buttonList[number].GetComponentInChildren<Text>();

      buttonText.text = selectList[0];
      inputList[number] = 0;
    }

    PlayerPrefs.DeleteKey("SGMK004");
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Returns 0 when nothing matches.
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

  public int GetSelectListIndexFromString(string receivedString) {
    int receivedNumber = 0;
    for ( int number = 0; number < selectList.Length; number++ ) {
      if ( receivedString.Equals(selectList[number]) ) {
        receivedNumber = number;
        break;
      }
    }

    return receivedNumber;
  }

  public bool CheckAvailable() {
    bool checkResult = true;
    for ( int number = 0; number < inputList.Length && number < answerList.Length; number++ ) {
      // Compares characters rather than indices. Reordering selectList keeps answers valid but
      // changes what saved indices show.
      if ( !selectList[inputList[number]].Equals(answerList[number]) ) {
        checkResult = false;
        break;
      }
    }

    // Saved on every check so each click persists.
    PlayerPrefsX.SetIntArray("SGMK004", inputList); // データの保存
    PlayerPrefs.Save();
    return checkResult;
  }
}
