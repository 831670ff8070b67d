/*
 * Runs a sliding puzzle in which each button has a step count from 0 to MAX_HEIGHT. A tap moves a
 * button left by intervalPositionX and adds a step; a tap at the top count sends it back to its
 * start and resets it to 0. Update animates buttons toward their targets. Each time a button
 * arrives, the counts are saved under "SGMK002" and compared with answerList; a match deletes the
 * save, clears the puzzle and plays a sound, and a delayed unlock follows. Saved counts are
 * restored in Start and animated into place.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

public class GimmickController002 : MonoBehaviour {
  bool clear;

  public List<Vector3> defaultPositionList;
  public List<Vector3> moveToPositionList;
  private List<bool> moveAnimationList;
  private bool moveAnimation;
  public float intervalPositionX;

  public List<GameObject> buttonList = new List<GameObject>();

  public static int MAX_HEIGHT = 5;

  public float speed = 4.5f;

  private float spaceTime = 1.0f;
  private float spaceLimitTime = 0.7f;

  /// <summary>
  /// Step count per button. This array, buttonList, moveAnimationList and both position lists are
  /// matched by index, so buttonList is expected to have as many entries as this array.
  /// </summary>
  private int[] inputList = new int[5];
  private int[] answerList = new int[] { 2, 5, 0, 3, 1 };

  private void Awake() {
    moveAnimation = false;
    moveToPositionList = new List<Vector3>();
    moveAnimationList = new List<bool>();

    // Needs an EventTrigger on this GameObject.
    EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

    EventTrigger.Entry entryPointerDown = new EventTrigger.Entry();
    entryPointerDown.eventID = EventTriggerType.PointerDown;
    entryPointerDown.callback.AddListener((eventData) => { OnPointerDown(eventData); });
    trigger.triggers.Add(entryPointerDown);
  }

  void Start() {
    for ( int number = 0; number < inputList.Length; number++ ) {
      moveAnimationList.Add(false);
    }

    // Start positions, used to send a button home after its last step.
    defaultPositionList = new List<Vector3>();
    for ( int number = 0; number < buttonList.Count; number++ ) {
      defaultPositionList.Add(new Vector3(buttonList[number].transform.position.x
        , buttonList[number].transform.position.y
        , buttonList[number].transform.position.z)
      );
    }

    // Targets start equal to current positions, so nothing moves until a tap or a load changes
    // them.
    for ( int number = 0; number < buttonList.Count; number++ ) {
      moveToPositionList.Add(new Vector3(buttonList[number].transform.position.x
        ,buttonList[number].transform.position.y
        ,buttonList[number].transform.position.z)
      );
    }

    // Runs last because loading indexes all the lists built above.
    LoadStatusFromSaveData();
  }

  public bool GetClearStatus() {
    return clear;
  }

  public void GameClear() {
    spaceTime = spaceLimitTime;
    clear = true;
  }

  void Update() {
    // Distance per frame; at 4.5 and 60 fps this is 0.075 units.
    float step = speed * Time.deltaTime;

    if ( moveAnimation ) {
      int existAnimationTrueCounter = 0;
      for ( int number = 0; number < moveAnimationList.Count; number++ ) {
        if ( moveAnimationList[number] ) {
          existAnimationTrueCounter++;

          // Unity's Vector3 inequality allows a tiny tolerance, so an arrival is detected even
          // with float error.
          if ( moveToPositionList[number] != buttonList[number].transform.position ) {
            buttonList[number].transform.position = Vector3.MoveTowards(buttonList[number].transform.position
                                                                      , moveToPositionList[number]
                                                                      , step);


          } else {
            moveAnimationList[number] = false;
            // Runs on every arrival, so every completed move is also saved.
            if ( CheckAvailable() ) {
              PlayerPrefs.DeleteKey("SGMK002");
              PlayerPrefs.Save();
              GameClear();
              GameManager.Instance.PlaySoundEffect("se_gimmick");
            }
          }
        }
      }

      // Animation stops only when no button is still flagged.
      if ( existAnimationTrueCounter == 0 ) {
        moveAnimation = false;
      }
    }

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

  private bool CheckAvailable() {
    bool checkResult = true;
    for ( int number = 0; number < inputList.Length; number++ ) {
      if ( inputList[number] != answerList[number] ) {
        checkResult = false;
        break;
      }
    }

    // Saved even when the answer is wrong so progress survives a restart; on success the caller
    // deletes the key.
    PlayerPrefsX.SetIntArray("SGMK002", inputList);
    PlayerPrefs.Save();

    return checkResult;
  }

  public void OnPointerDown(BaseEventData eventData) {
    if ( GetClearStatus() ) {
      return;
    }

    PointerEventData pointerEventData = eventData as PointerEventData;
    // Screen to world point; assigning to Vector2 drops z for the 2D overlap test.
    Vector2 pointerPosition = Camera.main.ScreenToWorldPoint(pointerEventData.position);

    // Only colliders on the GimmickPopup layer can be hit.
    int layerMask = 1 << LayerMask.NameToLayer("GimmickPopup");

    Collider2D touchedCollider = Physics2D.OverlapPoint(pointerPosition, layerMask);
    if ( touchedCollider ) {
      for ( int number = 0; number < buttonList.Count; number++ ) {
        GameObject targetObject = buttonList[number];

        if ( targetObject.name.Equals(touchedCollider.transform.name) ) {
          // A button that is still moving ignores taps, so its target is always computed from a
          // resting position.
          if ( moveAnimationList[number] ) {
            continue;
          } else {
            moveAnimationList[number] = true;

            // Example: a count of 5 goes back to the default position and 0; a count of 2 moves
            // one interval left and becomes 3.
            if ( inputList[number] >= MAX_HEIGHT ) {
              moveToPositionList[number] = new Vector3(defaultPositionList[number].x
              , defaultPositionList[number].y
              , defaultPositionList[number].z);
              inputList[number] = 0;
            } else {
              moveToPositionList[number] = new Vector3(buttonList[number].transform.position.x - intervalPositionX
                , buttonList[number].transform.position.y
                , buttonList[number].transform.position.z);

              inputList[number]++;
            }

            moveAnimation = true;
            break;
          }
        }
      }
    }
  }

  public void OnEndDrag(BaseEventData eventData) {
    
  }

  private void LoadStatusFromSaveData() {
    int[] loadData = PlayerPrefsX.GetIntArray("SGMK002");
    if ( loadData != null && loadData.Length > 0 ) {
      // A saved array replaces the default, so its length governs later indexing.
      inputList = loadData;
    }

    for (int number = 0; number < buttonList.Count; number++ ) {
      if ( inputList[number] != 0 ) {
        moveAnimationList[number] = true;
        // The offset scales with the count; with a count of 3 and an interval of 0.5 the button
        // moves 1.5 units left.
        moveToPositionList[number] = new Vector3(buttonList[number].transform.position.x - intervalPositionX * inputList[number]
          , buttonList[number].transform.position.y
          , buttonList[number].transform.position.z);

        moveAnimation = true;
      }
    }
  }
}
