/*
 * Runs a two-stage screen fade (out, then in, each with the same two float arguments) and, once
 * the fade-in callback fires, switches the screen from the story dialog to its follow-up state.
 * Story ids story002 to story004 show the ending dialog; any other id brings back the header,
 * footer and both ad areas. Ads are then refreshed and storyAnimationFlag is cleared.
 */
using System;

using UnityEngine;

public partial class GameManager : SingletonMonoBehaviour<GameManager> {

    /// <summary>
    /// Serializable so its fields can be set in the Inspector.
    /// </summary>
    [Serializable] public class ActionItem {
        public int actionNumber;
        public GameObject actionObject;
        public GameObject actionCollider;
        public bool actionNeedPosition;
        public Vector3 actionDefaultObjectPosition;
        public Vector3 actionDefaultColliderPosition;
        public string actionCode;
        public string actionSoundCode;
    }
    private enum FadeAnimation {
        FADE_IN, FADE_OUT, FADE_OUT_IN, FADE_IN_IM, FADE_OUT_IM,
        FADE_IN_SL, FADE_OUT_SL
    };

    private void DisplayEndingStoryDialog(string storyId) {
        screenFader.Fadeout(2.0f, 3.0f,
            () => {
                screenFader.Fadein(2.0f, 3.0f,
                    () => {
                        StartFadeAnimation(FadeAnimation.FADE_IN_IM);

                        // Equals is called on storyId, so a null id throws here, inside the
                        // callback.
                        if ( storyId.Equals("story002")
                            || storyId.Equals("story003")
                            || storyId.Equals("story004")
                        ) {
                            EndingDialog.SetActive(true);
                        } else {
                            HeaderArea.SetActive(true);
                            FooterArea.SetActive(true);

                            HeaderAdArea.SetActive(true);
                            FooterAdArea.SetActive(true);
                        }

                        StoryDialog.SetActive(false);

                        RefreshAdView();
                        storyAnimationFlag = false;
                    }
                );
            }
        );
    }
}
