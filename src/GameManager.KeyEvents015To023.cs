/*
 * Handles using a selected key item on objects in a room and runs the game's ending sequence, all
 * on the flags in saveData.gameBoolDatas. Each key event fires at most once, because it is guarded
 * by its own "keNNN" flag. On success it plays a sound, queues a popup, sets the flag, and then
 * changes the look of a linked object. Where several events share one key item, the item is
 * removed only once every sharing flag is set, so the last of them to succeed consumes it.
 * CallKeyEvent023 chooses one of three endings from a score of 0 to 2 and runs it as timed
 * coroutines. CheckAvailableToTouch blocks two gimmicks with a popup until their preconditions are
 * met.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Applies item023 to object050. The object is found by the SpriteRenderer's sprite name as it
    /// stands, with no trimming.
    /// </summary>
    private bool CallKeyEvent015(EventItem thisEventItem, Transform objectTransform)
    {
        bool actionDone = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);
        // actionDone can only become true inside this block, so the visual change and item removal
        // below run only on the call that first sets ke015.
        if (!saveData.gameBoolDatas.TryGetValueEx("ke015", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item023"))
            {
                if (objectItem.objectId.Equals("object050"))
                {
                    actionDone = true;
                }
            }

            if (actionDone)
            {
                //Play Sound
                PlaySoundEffect("se_fire");

                string messageText = string.Empty;
                // item023 is shared with the ke014 event. If that event has already happened, an
                // extra popup is queued ahead of the main message.
                if (saveData.gameBoolDatas.TryGetValueEx("ke014", false))
                {
                    messageText = "庭の方から音がした";
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                    OpenPopupArea();
                }

                messageText = "ろうそくに火を点けた";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                // The flag is written before the removal check below, so that check sees ke015 as
                // true on this same call.
                saveData.gameBoolDatas.AddOrReplace("ke015", true);
            }
        }

        if (actionDone)
        {
            // Alpha 1 makes the linked sprite fully visible.
            thisEventItem.eventLinkedObject1.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            //Remove KeyItem
            if (saveData.gameBoolDatas.TryGetValueEx("ke014", false) && saveData.gameBoolDatas.TryGetValueEx("ke015", false))
            {
                RemoveKeyItem(currentSelectedItem.keyId);
            }
        }
        return actionDone;
    }

    /// <summary>
    /// Applies item008 to object011 and consumes it at once.
    /// </summary>
    private bool CallKeyEvent016(EventItem thisEventItem, Transform objectTransform)
    {
        bool actionDone = false;

        // The last character of the Image's sprite name is dropped before the lookup, so a sprite
        // named "object011X" is looked up as "object011". A sprite name of length zero makes
        // Substring throw.
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (!saveData.gameBoolDatas.TryGetValueEx("ke016", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item008"))
            {
                if (objectItem.objectId.Equals("object011"))
                {
                    //Remove KeyItem
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        actionDone = true;
                    }
                }
            }

            if (actionDone)
            {
                //Play Sound
                PlaySoundEffect("se_cushion");

                string messageText = string.Empty;

                messageText = "香炉（こうろ）に線香を立てた";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke016", true);
            }
        }

        if (actionDone)
        {
            // Alpha 0 hides the linked image after the item is placed.
            thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }

        return actionDone;
    }

    /// <summary>
    /// Takes no target: any use of item024 unlocks here when ke017 is unset. item024 is shared with
    /// CallKeyEvent020.
    /// </summary>
    private bool CallKeyEvent017()
    {
        bool actionDone = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke017", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item024"))
            {
                actionDone = true;
            }

            if (actionDone)
            {
                //Play Sound
                PlaySoundEffect("se_key1");


                // The flag is set before the check below so that both flags can be true on this
                // call.
                saveData.gameBoolDatas.AddOrReplace("ke017", true);

                string messageText = string.Empty;

                messageText = "社の扉のカギを開けた";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                // Whichever of ke017 and ke020 is set second removes item024, in either order. The
                // first one leaves it in the inventory.
                if (saveData.gameBoolDatas.TryGetValueEx("ke017", false) && saveData.gameBoolDatas.TryGetValueEx("ke020", false))
                {
                    //Remove KeyItem
                    RemoveKeyItem(currentSelectedItem.keyId);
                }
            }
        }

        return actionDone;
    }

    /// <summary>
    /// Applies item025 to object054 in the same way as CallKeyEvent016: the Image sprite name is
    /// trimmed by one character, the item is consumed first, and the linked image is hidden.
    /// </summary>
    private bool CallKeyEvent018(EventItem thisEventItem, Transform objectTransform)
    {
        bool actionDone = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (!saveData.gameBoolDatas.TryGetValueEx("ke018", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item025"))
            {
                if (objectItem.objectId.Equals("object054"))
                {
                    //Remove KeyItem
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        actionDone = true;
                    }
                }
            }

            if (actionDone)
            {
                //Play sound
                PlaySoundEffect("se_putstep");

                string messageText = string.Empty;

                messageText = "人形にお札を貼った";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke018", true);
            }
        }

        if (actionDone)
        {
            // Hides the linked image after the item is placed.
            thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }

        return actionDone;
    }

    /// <summary>
    /// Applies item020 to object055. item020 is shared with the ke010 and ke011 events and is
    /// removed only after all three flags are set.
    /// </summary>
    private bool CallKeyEvent019(EventItem thisEventItem, Transform objectTransform)
    {
        bool actionDone = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));
        if (!saveData.gameBoolDatas.TryGetValueEx("ke019", false))
        {
            if (objectItem != null && currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item020"))
            {
                if (objectItem.objectId.Equals("object055"))
                {
                    actionDone = true;
                }
            }

            if (actionDone)
            {
                //Play sound
                PlaySoundEffect("se_brush");

                string messageText = string.Empty;

                messageText = "灰を掘り起こした！";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke019", true);
            }
        }

        if (actionDone)
        {
            //Remove KeyItem
            if (saveData.gameBoolDatas.TryGetValueEx("ke010", false) && saveData.gameBoolDatas.TryGetValueEx("ke011", false) &&
            saveData.gameBoolDatas.TryGetValueEx("ke019", false))
            {
                RemoveKeyItem(currentSelectedItem.keyId);
            }

            // Fades out the linked object instead of recoloring it, then reloads the current
            // room's items and objects. The room is found as the child of CurrentParentRoom that
            // has the parent's own name.
            thisEventItem.eventLinkedObject1.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
        }
        else
        {
            string messageText = string.Empty;
            // When there is no match, the object's description popup is shown, if it has one.
            if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
            {
                messageText = objectItem.objectDescriptionJP;
            }
            if (messageText != null && !messageText.Equals(string.Empty))
            {
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();
            }
        }


        return actionDone;
    }

    private bool CallKeyEvent020()
    {
        bool actionDone = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke020", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null && currentSelectedItem.keyId.Equals("item024"))
            {
                actionDone = true;
            }

            if (actionDone)
            {
                //Play sound
                PlaySoundEffect("se_key1");


                saveData.gameBoolDatas.AddOrReplace("ke020", true);

                string messageText = string.Empty;

                messageText = "井戸の蓋のカギを開けた";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                if (saveData.gameBoolDatas.TryGetValueEx("ke017", false) && saveData.gameBoolDatas.TryGetValueEx("ke020", false))
                {
                    //Remove KeyItem
                    RemoveKeyItem(currentSelectedItem.keyId);
                }
            }
        }

        return actionDone;
    }

    /// <summary>
    /// Triggers on object057 with no key item checked, so any tap on it opens the lid once.
    /// </summary>
    private bool CallKeyEvent021(EventItem thisEventItem, Transform objectTransform)
    {
        bool actionDone = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);
        if (!saveData.gameBoolDatas.TryGetValueEx("ke021", false))
        {
            if (objectItem != null)
            {
                if (objectItem.objectId.Equals("object057"))
                {
                    actionDone = true;
                }
            }

            if (actionDone)
            {
                //PlaySound
                PlaySoundEffect("se_hook");

                // The second sound starts 0.5 s after the first. The fade below uses the same
                // delay.
                StartCoroutine(DelayMethod(0.5f, () =>
                {
                    PlaySoundEffect("se_manhole");
                }));

                string messageText = string.Empty;
                messageText = "井戸の蓋を開けた！";
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke021", true);

                // Also records a per-object flag. Its key joins the great-grandparent name, the
                // parent name, the object name and the objectId with spaces, for example "Room
                // Objects Lid object057". The key is written only if it is absent.
                if (!saveData.gameBoolDatas.TryGetValueEx(objectTransform.parent.parent.parent.name + " " +
                    objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId, false))
                {
                    //After process
                    saveData.gameBoolDatas.AddOrReplace(objectTransform.parent.parent.parent.name + " " +
                    objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId, true);
                }
            }
        }

        if (actionDone)
        {
            // Fades the tapped object itself, not a linked object. The room refresh below runs at
            // once and does not wait for the 0.5 s delay.
            StartCoroutine(DelayMethod(0.5f, () =>
            {
                objectTransform.transform.GetComponent<EventFader>().FadeOut(false, 1f, false, "z", 0f, false, "x", 0f);
            }));

            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
        }
        else
        {
            string messageText = string.Empty;
            if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
            {
                messageText = objectItem.objectDescriptionJP;
            }
            if (messageText != null && !messageText.Equals(string.Empty))
            {
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
                OpenPopupArea();
            }
        }

        return actionDone;
    }

    /// <summary>
    /// Plays one of three endings. Touch input is restricted first, and the sequence is laid out on
    /// a timeline of delayed coroutines: 0 s sound and fade texture, 1 s screen fade, 4 s ending
    /// and story setup, 6.5 s music, 7.5 s fade texture reset.
    /// </summary>
    bool CallKeyEvent023()
    {
        bool actionDone = false;
        
        RestrictTouch();

        if(saveData.gameBoolDatas.TryGetValueEx("ke021", false))
        {
            actionDone = true;
        }
        actionDone = true;
        // actionDone is already true here on every call, so the ending sequence always runs.
        if (actionDone)
        {
            // The score ranges from 0 to 2. The loop adds 1 for holding item026 and stops at the
            // first match, so duplicates never count twice. ke018 adds another 1. For example,
            // holding item026 with ke018 set gives 2; holding nothing with ke018 set gives 1.
            int edItemCount = 0;
            for (int i = 0; i < saveData.itemDatas.Count; i++)
            {
                SaveGameFree.KeyItem keyItem = saveData.itemDatas[i];
                if (keyItem.keyId.Equals("item026"))
                {
                    edItemCount++;
                }
                if (edItemCount == 1)
                {
                    break;
                }
            }
            if (saveData.gameBoolDatas.TryGetValueEx("ke018", false))
            {
                edItemCount++;
            }
            // The music, header, footer, ads and move buttons are all shut off before any branch
            // starts its timeline.
            BgmManager.Instance.Stop();
            HeaderArea.SetActive(false);
            FooterArea.SetActive(false);
            CloseAllAdView();
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            CloseAllMoveButtons();

            if (edItemCount == 0)
            {
                //全てのナイフを手に入れてない
                PlaySoundEffect("se_drop");

                // The score-0 branch uses the third fade texture and the "03" background set.
                // Scores 1 and 2 use the second texture.
                screenFader.fade.GetComponent<FadeImage>().SetTexture3();

                StartCoroutine(DelayMethod(1, () =>
                {
                    screenFader.Fadeout(2.5f, 3.5f);
                }));

                StartCoroutine(DelayMethod(4.0f, () =>
                {
                    PlaySoundEffect("se_dropwater");

                    // The dialogs are prepared only when keed1 is unset. DisplayStory is still
                    // scheduled for the same moment either way.
                    if (!saveData.gameBoolDatas.TryGetValueEx("keed1", false))
                    {
                        Image imageEnding = EndingDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
                        string imageNameEnding = "bg_ending03";
                        imageEnding.sprite = spriteAtlasBackground.GetSprite(imageNameEnding);
                        // SpriteAtlas.GetSprite returns a copy whose name carries a "(Clone)"
                        // suffix. Renaming it keeps the plain atlas name on the assigned sprite.
                        imageEnding.sprite.name = imageNameEnding;

                        Image imageStory = StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
                        imageStory.sprite = spriteAtlasBackground.GetSprite("bg_story03");
                        imageStory.sprite.name = "bg_story03";

                        StoryController storyController = StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<StoryController>();
                        // The story message area is closed before the dialog is shown, so the
                        // dialog opens without text. DisplayStory then fills it at the same 4 s
                        // mark.
                        storyController.CloseMessageArea();

                        StoryDialog.SetActive(true);
                    }
                }));

                StartCoroutine(DelayMethod(4.0f, () =>
                {
                    DisplayStory("story004", "bg_story03");
                }));

                StartCoroutine(DelayMethod(6.5f, () =>
                {
                    // When the SOUND preference is true, the volume is set to 0, and otherwise to
                    // 1, before bgm_game02 starts.
                    if (PlayerPrefsX.GetBool("SOUND"))
                    {
                        BgmManager.Instance.CurrentAudioSource.volume = 0f;
                    }
                    else
                    {
                        BgmManager.Instance.CurrentAudioSource.volume = 1f;
                    }

                    BgmManager.Instance.PlayImmediately("bgm_game02");
                }));

                StartCoroutine(DelayMethod(7.5f, () =>
                {
                    // Restores the first fade texture at 7.5 s, after the 1 s + 2.5 s + 3.5 s fade
                    // has had time to run.
                    screenFader.fade.GetComponent<FadeImage>().SetTexture1();
                }));
            }
            else
            {
                //一部のナイフを手に入れた
                PlaySoundEffect("se_warp");

                screenFader.fade.GetComponent<FadeImage>().SetTexture2();

                StartCoroutine(DelayMethod(1, () =>
                {
                    screenFader.Fadeout(2.5f, 3.5f);
                }));

                StartCoroutine(DelayMethod(4.0f, () =>
                {
                    //Display Ending Image
                    if (!saveData.gameBoolDatas.TryGetValueEx("keed1", false))
                    {
                        Image imageEnding = EndingDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
                        string imageNameEnding = string.Empty;
                        // A score of 2 selects the "01" ending, story002. A score of 1 selects the
                        // "02" ending, story003. A score of 0 never reaches this branch.
                        if (edItemCount == 2)
                        {
                            imageNameEnding = "bg_ending01";
                            imageEnding.sprite = spriteAtlasBackground.GetSprite(imageNameEnding);
                            imageEnding.sprite.name = imageNameEnding;

                            Image imageStory = StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
                            imageStory.sprite = spriteAtlasBackground.GetSprite("bg_story01");
                            imageStory.sprite.name = "bg_story01";

                            StoryController storyController = StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<StoryController>();
                            storyController.CloseMessageArea();

                            StoryDialog.SetActive(true);
                        }
                        else if (edItemCount == 1)
                        {
                            imageNameEnding = "bg_ending02";
                            imageEnding.sprite = spriteAtlasBackground.GetSprite(imageNameEnding);
                            imageEnding.sprite.name = imageNameEnding;

                            Image imageStory = StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
                            imageStory.sprite = spriteAtlasBackground.GetSprite("bg_story02");
                            imageStory.sprite.name = "bg_story02";

                            StoryController storyController = StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<StoryController>();
                            storyController.CloseMessageArea();

                            StoryDialog.SetActive(true);
                        }
                    }
                }));

                // Starts at the same 4 s delay as the dialog setup above and picks the story by
                // the same score.
                StartCoroutine(DelayMethod(4.0f, () =>
                {
                    //Display Ending Image
                    if (edItemCount == 2)
                    {
                        DisplayStory("story002", "bg_story01");
                    }
                    else if (edItemCount == 1)
                    {
                        DisplayStory("story003", "bg_story02");
                    }
                }));

                StartCoroutine(DelayMethod(6.5f, () =>
                {
                    if (PlayerPrefsX.GetBool("SOUND"))
                    {
                        BgmManager.Instance.CurrentAudioSource.volume = 0f;
                    }
                    else
                    {
                        BgmManager.Instance.CurrentAudioSource.volume = 1f;
                    }

                    BgmManager.Instance.PlayImmediately("bgm_game02");
                }));

                StartCoroutine(DelayMethod(7.5f, () =>
                {
                    screenFader.fade.GetComponent<FadeImage>().SetTexture1();
                }));
            }
        }
        return actionDone;
    }

    /// <summary>
    /// Decides whether a tap on a gimmick may go ahead. It returns false and shows a hint popup
    /// only for gimmick005 in bg_game01_04a and gimmick009 in bg_game01_03. Every other room or
    /// event returns true.
    /// </summary>
    bool CheckAvailableToTouch(string roomId, RectTransform rectTransform, EventItem eventItem)
    {
        bool available = true;

        string messageText = string.Empty;

        if (roomId.Equals("bg_game01_04a"))
        {
            if (eventItem != null && eventItem.eventType == EventType.LOOK_GIMMICK && eventItem.eventId.Equals("gimmick005"))
            {

                // gimmick005 needs the selected item to match the event's eventRequirementId. With
                // no item selected, it is blocked.
                if (currentSelectedItem == null || !currentSelectedItem.keyId.Equals(eventItem.eventRequirementId))
                {
                    messageText = "鈴（りん）を鳴らすには撥（ばち）が必要だ";
                    available = false;
                }

            }
        }
        else if (roomId.Equals("bg_game01_03"))
        {
            if (eventItem != null && eventItem.eventType == EventType.LOOK_GIMMICK && eventItem.eventId.Equals("gimmick009"))
            {
                // gimmick009 is blocked until all three of gimmick001, gimmick007 and gimmick008
                // are set. If any one of them is missing, the hint is shown.
                if (!saveData.gameBoolDatas.TryGetValueEx("gimmick001", false) || !saveData.gameBoolDatas.TryGetValueEx("gimmick007", false) || !saveData.gameBoolDatas.TryGetValueEx("gimmick008", false))
                {
                    messageText = "この部屋をもっと調べる必要がありそうだ";
                    available = false;
                }
            }
        }

        // The popup is raised only when the tap is blocked and a message was chosen.
        if (!available && !messageText.Equals(string.Empty))
        {
            CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText);
            OpenPopupArea();
        }

        return available;
    }

    /// <summary>
    /// Returns true for every pair of rooms. Neither room id is read.
    /// </summary>
    bool CheckAvailableToMove(string fromRoomId, string toRoomId)
    {
        bool available = true;

        return available;
    }

    /// <summary>
    /// Shows the object at full alpha when available is true, and hides it at alpha 0 otherwise.
    /// The RGB stays white. A SpriteRenderer takes priority over an Image, and an object with
    /// neither is left unchanged.
    /// </summary>
    void ChangeColorForImageAndSprite(bool available, GameObject receivedObject)
    {
        if (available)
        {
            if (receivedObject.GetComponent<SpriteRenderer>() != null)
            {
                receivedObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
            else if (receivedObject.GetComponent<Image>() != null)
            {
                receivedObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            if (receivedObject.GetComponent<SpriteRenderer>() != null)
            {
                receivedObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }
            else if (receivedObject.GetComponent<Image>() != null)
            {
                receivedObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Returns false for every input without reading its arguments.
    /// </summary>
    bool CheckAndSetupExceptedItem(string keyName, string roomId, GameObject itemObject)
    {
        bool result = false;

        return result;
    }
}
