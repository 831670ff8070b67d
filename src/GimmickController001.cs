/*
 * Drives one button of a sequence puzzle whose state sits in the parent
 * GimmickController001Manager. A click appends this button's image name to the manager's
 * inputList. Once as many inputs as answers have been given, the manager checks them: a match
 * clears the puzzle and plays a sound, a mismatch sets blinkFlag and starts a fresh input list.
 * Update watches blinkFlag: while it is set the image is tinted dark red and flickered, and
 * afterwards it is restored to white and visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController001 : MonoBehaviour {
  private GimmickController001Manager gimmickController001Manager;
  public Image buttonImage;

  /// <summary>
  /// Running timers; they are reset to the defaults below whenever blinking stops.
  /// </summary>
  private float allTimeElapsed = defaultAllTimeElapsed;
  private float timeElapsed = defaultTimeElapsed;
  private float allTimeOut = defaultAllTimeOut;
  private float timeOut = defaultTimeOut;

  private const float defaultAllTimeOut = 0.5f;
  private const float defaultAllTimeElapsed = 0.0f;
  private const float defaultTimeOut = 0.07f;
  private const float defaultTimeElapsed = 0.0f;

  void Awake() {
    // The manager must sit on the direct parent object.
    gimmickController001Manager = transform.parent.GetComponent<GimmickController001Manager>();
  }

  void InitializeBlinkTime() {
    if ( allTimeOut != defaultAllTimeOut ) {
      allTimeOut = defaultAllTimeOut;
    }

    if ( allTimeElapsed != defaultAllTimeElapsed ) {
      allTimeElapsed = defaultAllTimeElapsed;
    }

    if ( timeOut != defaultTimeOut ) {
      timeOut = defaultTimeOut;
    }

    if ( timeElapsed != defaultTimeElapsed ) {
      timeElapsed = defaultTimeElapsed;
    }
  }

  void Update() {
    if ( gimmickController001Manager.blinkFlag ) {
      if ( buttonImage.color != new Color(0.5f, 0.0f, 0.0f, 0.5f) ) {
        buttonImage.color = new Color(0.5f, 0.0f, 0.0f, 0.5f);
      }

      // The image toggles every 0.07 s over a 0.5 s blink, so about seven toggles. It may stop
      // hidden, which the else branch undoes next frame.
      timeElapsed += Time.deltaTime;
      if ( timeElapsed >= timeOut ) {
        buttonImage.enabled = !buttonImage.enabled;
        timeElapsed = defaultTimeElapsed;
      }

      allTimeElapsed += Time.deltaTime;
      if ( allTimeElapsed >= allTimeOut ) {
        allTimeElapsed = defaultAllTimeElapsed;
        // Clearing the shared flag ends the blink for every button that reads it.
        gimmickController001Manager.blinkFlag = false;
      }
    } else {
      if ( buttonImage.color != Color.white ) {
        buttonImage.color = Color.white;
      }

      if ( !buttonImage.enabled ) {
        buttonImage.enabled = true;
      }

      InitializeBlinkTime();
    }
  }

  public void OnButtonClick() {
    if ( gimmickController001Manager.GetClearStatus() ) {
      return;
    }

    if ( gimmickController001Manager != null && gimmickController001Manager.inputList != null ) {
      gimmickController001Manager.inputList.Add(buttonImage.name);

      // buttonIndex cycles through selectList; with four entries, index 3 wraps to 0.
      if ( gimmickController001Manager.buttonIndex >= gimmickController001Manager.selectList.Length - 1 ) {
        gimmickController001Manager.buttonIndex = 0;
      } else gimmickController001Manager.buttonIndex++;

      // CheckAvailable nulls inputList, so the failure branch must rebuild it before more clicks
      // are recorded.
      if ( gimmickController001Manager.inputList.Count >= gimmickController001Manager.answerList.Length ) {
        if ( gimmickController001Manager.CheckAvailable() ) {
          gimmickController001Manager.GameClear();
          GameManager.Instance.PlaySoundEffect("se_gimmick");
        } else {
          gimmickController001Manager.blinkFlag = true;
          gimmickController001Manager.InitializeInputList();
        }
      }
    }
  }
}
