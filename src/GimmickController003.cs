/*
 * Handles a click on one color button of a grid puzzle held in the parent
 * GimmickController003Manager. The button's color advances to the next palette entry, wrapping at
 * the end, and the new index is recorded at its slot in inputList. The check that follows also
 * saves the input; on a full match the save is deleted, the puzzle clears and a sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController003 : MonoBehaviour {
  private GimmickController003Manager gimmickController003Manager;
  public int buttonIndex;
  public Image buttonImage;

  void Awake() {
    gimmickController003Manager = transform.parent.GetComponent<GimmickController003Manager>();
  }

  public void OnButtonClick() {
    if ( gimmickController003Manager.GetClearStatus() ) {
      return;
    }

    // A color not in the palette maps to 0, so it becomes entry 1.
    int beforeColorNumber = gimmickController003Manager.GetSelectListIndexFromColor(buttonImage.color);

    if ( beforeColorNumber >= gimmickController003Manager.selectList.Length - 1 ) {
      beforeColorNumber = 0;
    } else beforeColorNumber++;

    // This button must be a direct child of the manager, or the lookup falls back to slot 0.
    int buttonNumber = gimmickController003Manager.GetButtonIndexFromGameObject(buttonImage.transform);
    gimmickController003Manager.inputList[buttonNumber] = beforeColorNumber;

    buttonImage.color = gimmickController003Manager.selectList[beforeColorNumber];

    if ( gimmickController003Manager.CheckAvailable() ) {
      Debug.Log("GimmickController003 チェックOK");

      PlayerPrefs.DeleteKey("SGMK003");
      PlayerPrefs.Save();
      gimmickController003Manager.GameClear();
      GameManager.Instance.PlaySoundEffect("se_gimmick");
    }
  }
}
