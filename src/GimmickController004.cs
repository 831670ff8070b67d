/*
 * Handles a click on one character button of a puzzle held in the parent
 * GimmickController004Manager. The label advances to the next entry of selectList, wrapping at the
 * end, and the index is stored at the button's slot. The check also saves; on a match the save is
 * deleted, the puzzle clears and a sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController004 : MonoBehaviour {
  private GimmickController004Manager gimmickController004Manager;
  public Text buttonText;

  void Awake() {
    gimmickController004Manager = transform.parent.GetComponent<GimmickController004Manager>();
  }

  public void OnButtonClick() {
    if ( gimmickController004Manager.GetClearStatus() ) {
      return;
    }

    // Text not found in selectList maps to 0, so it becomes entry 1.
    int beforeSelectListIndex = gimmickController004Manager.GetSelectListIndexFromString(buttonText.text);
    if ( beforeSelectListIndex >= gimmickController004Manager.selectList.Length - 1 ) {
      beforeSelectListIndex = 0;
    } else beforeSelectListIndex++;

    // The Text's parent is taken as the button; it must be a direct child of the manager.
    int buttonNumber = gimmickController004Manager.GetButtonIndexFromGameObject(buttonText.transform.parent);
    gimmickController004Manager.inputList[buttonNumber] = beforeSelectListIndex;

    buttonText.text = gimmickController004Manager.selectList[beforeSelectListIndex];

    if ( gimmickController004Manager.CheckAvailable() ) {
      PlayerPrefs.DeleteKey("SGMK004");
      PlayerPrefs.Save();
      gimmickController004Manager.GameClear();
      GameManager.Instance.PlaySoundEffect("se_gimmick");
    }
  }
}
