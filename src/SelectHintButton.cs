/*
 * Handles a hint button's hint and answer clicks: each plays a click sound, finds
 * SelectHintController four parents up, then shows the item's detail when that part is unlocked or
 * asks the controller to prompt for unlocking it. When hintItem is null only the sound plays.
 */
using UnityEngine;
using SaveGameFree;

public class SelectHintButton : MonoBehaviour {
	public int hintIndex;

	public HintItem hintItem;

	private void PlaySoundEffect(string key) {
		// The sound plays only while the stored SOUND flag is false.
		if(PlayerPrefsX.GetBool("SOUND") == false) {
			SeManager.Instance.PlayImmediately(key);
		}
	}

	public void OnClickHint() {
		PlaySoundEffect("se_button1");
		SelectHintController hintController = this.gameObject.transform.parent.parent.parent.parent.GetComponent<SelectHintController>();
		if(this.hintItem != null) {
			if(this.hintItem.unlockHint) {
				// unlock
				hintController.RefreshDetailView(this.hintItem, false);
			} else {
				// show message
				hintController.DisplayMessageForUnlockHint(this.hintItem, this.hintIndex);
			}
		}
	}

	public void OnClickAnswer() {
		PlaySoundEffect("se_button1");
		SelectHintController hintController = this.gameObject.transform.parent.parent.parent.parent.GetComponent<SelectHintController>();
		if(this.hintItem != null) {
			if(this.hintItem.unlockAnswer) {
				// unlock
				hintController.RefreshDetailView(this.hintItem, true);
			} else {
				// show message
				hintController.DisplayMessageForUnlockAnswer(this.hintItem, this.hintIndex);
			}
		}
	}
}
