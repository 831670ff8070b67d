/*
 * Holds the shared state of the sequence puzzle: the button names in order, the expected answer,
 * the clicks so far, the blink flag and the clear flag. Child GimmickController001 buttons write
 * into this state and call CheckAvailable and GameClear. After a clear, Update waits briefly and
 * then asks GameManager to unlock an item.
 */
using System.Collections.Generic;

using UnityEngine;

public class GimmickController001Manager : MonoBehaviour {
  bool clear;
  public int buttonIndex;

  public string[] selectList = new string[] { "Gimmick001ButtonUp"
    , "Gimmick001ButtonLeft"
    , "Gimmick001ButtonRight"
    , "Gimmick001ButtonDown" };

  public string[] answerList = new string[] { "Gimmick001ButtonDown"
    , "Gimmick001ButtonUp"
    , "Gimmick001ButtonLeft"
    , "Gimmick001ButtonRight"
    , "Gimmick001ButtonLeft"
    , "Gimmick001ButtonUp" };

  public List<string> inputList;
  public bool blinkFlag = false;
  private float spaceTime = 1.0f;
  private float spaceLimitTime = 0.7f;

  // Use this for initialization
  void Awake() {
    buttonIndex = 0;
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
      // GameClear sets spaceTime to 0.7 and it drops by 0.7 per second, so unlocking comes about 1
      // s later. Resetting to 1.0, above the limit, stops the countdown, so the unlock happens
      // once.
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
    buttonIndex = 0;
    if ( inputList != null ) {
      inputList.Clear();
      inputList = null;
    }

    inputList = new List<string>();
  }
  void Start() {
    // Creates the list the buttons append to.
    InitializeInputList();
  }

  public bool CheckAvailable() {
    bool checkResult = true;
    // Compares position by position up to the shorter of the two lengths.
    for ( int number = 0; number < inputList.Count && number < answerList.Length; number++ ) {
      if ( !inputList[number].Equals(answerList[number]) ) {
        checkResult = false;
        break;
      }
    }

    // Empties and nulls inputList; callers must call InitializeInputList before recording new
    // input.
    inputList.Clear();
    inputList = null;
    return checkResult;
  }
}
