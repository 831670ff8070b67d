/*
 * Handles a player's progress through the rooms and inventory. UnlockItem stores a gimmick's flag
 * in saveData, shows its message and takes away the key item it uses up. AddKeyItem writes items
 * into saveData.itemDatas, and RefreshItemListDisplay shows them in the slots under content.
 * MoveMainRoom and MoveSubRoom hide the move buttons and fade out, then use a delayed coroutine to
 * switch rooms, update RoomManager.Instance, save and fade back in. fadeAnimation, actionItems and
 * saveData are shared across these steps, and auto save always runs last so it captures every
 * change made before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using System;

using UnityEngine.U2D;

using SaveGameFree;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    public void UnlockItem()
    {
        // The unlock only runs while the third popup dialog is visible in the hierarchy; otherwise
        // the call does nothing.
        if (popupDialog3 != null && popupDialog3.activeInHierarchy)
        {
            // The bounds check keeps currentTouchEventIndex inside eventItemList. With three
            // entries, index 3 or more skips the whole unlock.
            if (currentTouchEvent != null && currentTouchEvent.eventItemList.Count > currentTouchEventIndex)
            {
                // eventItem is the list entry itself, so changing eventId here changes the entry
                // that later touches read.
                EventItem eventItem = currentTouchEvent.eventItemList[currentTouchEventIndex];

                bool isEventIdSwapped = false;
                // The event id is swapped for "gimmick009" so the saved flag and the gimmick
                // lookup both use the gimmick id. Because eventItem is the list entry itself, the
                // swap stays on it until the "gimmick009" branch below puts the original id back.
                if (eventItem.eventId.Equals("bg_game02_01"))
                {
                    eventItem.eventId = "gimmick009";
                    isEventIdSwapped = true;
                }

                // save data refresh
                saveData.gameBoolDatas.AddOrReplace<string, bool>(eventItem.eventId, true);

                // This popup refresh happens only after the flag is stored, so anything it reads
                // from gameBoolDatas already sees true.
                RefreshForPopupContents(true);

                // The gimmick data is looked up by the possibly swapped id. That is why a
                // "bg_game02_01" touch reads the "gimmick009" data.
                SaveGameFree.GimmickItem gimmickItem = GimmickItems.GetGimmickItemFromId(eventItem.eventId);

                // message
                string unlockGimmickMessage = string.Empty;
                // The message is kept only when it is non-null and non-empty. Otherwise
                // unlockGimmickMessage stays empty and no message popup opens below.
                if (gimmickItem.gimmickUnlockMessageJP != null && !gimmickItem.gimmickUnlockMessageJP.Equals(string.Empty))
                {
                    unlockGimmickMessage = gimmickItem.gimmickUnlockMessageJP;
                }

                // check unlock item
                if (eventItem.eventId.Equals("gimmick002"))  // 木箱
                {
                    // The popup is refreshed a second time here before the item shown in the
                    // second popup dialog is changed to "spare007" and prepared for opening.
                    RefreshForPopupContents(true);
                    ChangeItemInPopupDialog2("spare007");
                    PrepareOpenItemInPopupDialog2("spare007");
                }

                // dialog message
                if (unlockGimmickMessage != null && !unlockGimmickMessage.Equals(string.Empty))
                {
                    // The message popup is queued after the "gimmick002" item change above and
                    // before the key item is removed below.
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, unlockGimmickMessage, false, false, null, null, null, null);
                    OpenPopupArea();
                }

                // remove special item
                if (eventItem.eventId.Equals("gimmick001")) // 和タンス
                {
                    // item remove
                    RemoveKeyItem("item005");
                }
                else if (eventItem.eventId.Equals("gimmick005")) // 手洗い
                {
                    // item remove
                    RemoveKeyItem("item014");
                }
                else if (eventItem.eventId.Equals("gimmick006")) // アッパー
                {
                    // item remove
                    RemoveKeyItem("item015");
                }
                else if (eventItem.eventId.Equals("gimmick010")) // 小窓
                {
                    // item remove
                    RemoveKeyItem("item021");
                }
                
                // The sub-room is looked up by name under the current parent room, so only the
                // sub-room now on screen is redrawn with the unlocked state.
                if (eventItem.eventId.Equals("gimmick006"))  // アッパー
                {
                    RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentSubRoomRect.name));
                }
                if (eventItem.eventId.Equals("gimmick009"))  // 箪笥2
                {
                    if (isEventIdSwapped)
                    {
                        // This puts back the "bg_game02_01" id swapped out above. isEventIdSwapped
                        // is only set when the id became "gimmick009", so this branch always runs
                        // after a swap.
                        eventItem.eventId = "bg_game02_01";
                    }

                    // The parent room holds a child with its own name; MoveMainRoom uses the same
                    // lookup. For "gimmick009" the whole main room view is redrawn rather than a
                    // sub-room.
                    RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
                }

                // auto save
                if (AutoSave)
                {
                    // Auto save runs after the flag, the removals and the id restore, so the saved
                    // entry holds "bg_game02_01" again.
                    SaveProcess(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when a grid slot shows the item after the call; synthFlag is passed on to
    /// the first popup dialog.
    /// </summary>
    private bool AddKeyItem(string eventId, bool allRefresh = false, bool synthFlag = false)
    {
        // return value
        bool result = false;

        // The master list gives the fields to copy when the player does not own the item yet.
        SaveGameFree.KeyItem keyItem = KeyItems.keyItems.Find(c => c.keyId.Equals(eventId));

        // An owned item is matched by keyId, so the same id never gets two entries; its count goes
        // up instead.
        SaveGameFree.KeyItem targetKeyDataItem = saveData.itemDatas.Find(c => c.keyId.Equals(eventId));
        if (targetKeyDataItem != null)
        {
            // The count goes up before the grid refresh, so the slot text shows the new value. For
            // example, 1 becomes 2 and the slot shows "2".
            ++targetKeyDataItem.keyCount;

            // With alreadyExist true, the refresh looks for an active slot whose sprite name
            // matches the icon and updates only that slot's count.
            Image image = RefreshItemListDisplay(allRefresh, true, targetKeyDataItem);
            if (image != null)
            {
                // The first popup dialog opens on the item only when a slot was found, so a
                // missing slot gives no popup and a false result.
                ChangeItemInPopupDialog1(targetKeyDataItem.keyId);
                PrepareOpenItemInPopupDialog1(targetKeyDataItem, true, synthFlag);

                result = true;
            }
        }
        else
        {
            // A new entry is built from the master item's fields with a count of 1, and that entry
            // is what saveData stores.
            SaveGameFree.KeyItem addKeyItem = new SaveGameFree.KeyItem();
            addKeyItem.keyId = keyItem.keyId;
            addKeyItem.keyIconFileName = keyItem.keyIconFileName;
            addKeyItem.keyNameJP = keyItem.keyNameJP;
            addKeyItem.keyDescriptionJP = keyItem.keyDescriptionJP;
            addKeyItem.keyCount = 1;

            addKeyItem.keySynthesisItemIdList = keyItem.keySynthesisItemIdList;
            addKeyItem.keyMaterialItemIdList = keyItem.keyMaterialItemIdList;

            // The entry is added before the grid refresh because a full refresh builds the slots
            // from saveData.itemDatas in list order.
            saveData.itemDatas.Add(addKeyItem);

            // With alreadyExist false, the item goes into the first inactive slot. A null image
            // means every slot is already filled.
            Image image = RefreshItemListDisplay(allRefresh, false, addKeyItem);
            if (image != null)
            {
                ChangeItemInPopupDialog1(addKeyItem.keyId);
                PrepareOpenItemInPopupDialog1(addKeyItem, true, synthFlag);

                result = true;
            }
            else
            {
                // This rolls back the entry added above when no free inventory slot was
                // found. Without it, save data would hold an item that the grid does not show.
                saveData.itemDatas.Remove(addKeyItem);
            }
        }

        return result;
    }

    /// <summary>
    /// Each button is shown only when its neighbour room id is non-null and non-empty, so an empty
    /// id hides that direction.
    /// </summary>
    public void RefreshMoveButtons()
    {
        // check message area visible
        if (MessageArea != null && MessageArea.activeInHierarchy)
        {
            // While the message area is visible the buttons are left as they are. The move
            // callbacks call this again after each transition.
            return;
        }

        SaveGameFree.RoomItem currentRoomItem = RoomManager.Instance.CurrentRoomItem;

        if (currentRoomItem.leftRoomId != null && !currentRoomItem.leftRoomId.Equals(string.Empty))
        {
            LeftButton.SetActive(true);
        }
        else
        {
            LeftButton.SetActive(false);
        }

        if (currentRoomItem.backRoomId != null && !currentRoomItem.backRoomId.Equals(string.Empty))
        {
            BackButton.SetActive(true);
        }
        else
        {
            BackButton.SetActive(false);
        }

        if (currentRoomItem.rightRoomId != null && !currentRoomItem.rightRoomId.Equals(string.Empty))
        {
            RightButton.SetActive(true);
        }
        else
        {
            RightButton.SetActive(false);
        }
    }

    /// <summary>
    /// Moves call this before fading out so the player cannot start another move mid-transition.
    /// RefreshMoveButtons later shows the buttons again.
    /// </summary>
    private void CloseAllMoveButtons()
    {
        LeftButton.SetActive(false);
        BackButton.SetActive(false);
        RightButton.SetActive(false);
    }

    /// <summary>
    /// An empty or null eventId does nothing. Otherwise the move is checked, the screen fades out,
    /// and 0.5 s later the new room is shown.
    /// </summary>
    private void MoveMainRoom(string eventId)
    {
        if (eventId != null && !eventId.Equals(string.Empty))
        {
            // Unloading unused assets only starts here; the code does not wait for it to finish.
            Resources.UnloadUnusedAssets();

            if (CheckAvailableToMove(RoomManager.Instance.CurrentRoomItem.roomId, eventId))
            {
                GameObject targetRoom;

                // A new room object is created only when eventId differs from the current parent
                // room's name. Moving to the same room reuses the object already loaded.
                if (RoomManager.Instance.CurrentParentRoom != null && !RoomManager.Instance.CurrentParentRoom.name.Equals(eventId))
                {
                    targetRoom = CreateRoom(eventId);
                }
                else
                {
                    targetRoom = RoomManager.Instance.CurrentParentRoom;
                }

                // last parent room keeping
                RoomManager.Instance.LastParentRoom = RoomManager.Instance.CurrentParentRoom;
                // The target room is redrawn while the old room is still shown, so it is ready
                // when it becomes active after the fade-out.
                RefreshItemAndObjectInRoom(targetRoom.transform.Find(targetRoom.name));

                PlaySoundEffect("se_move");

                // The fadeAnimation flag stays true for the whole transition and is cleared in the
                // delayed callback after the fade-in starts.
                fadeAnimation = true;
                CloseAllMoveButtons();

                // Action items are cleared before the fade so their sounds stop and moved objects
                // return to their default positions.
                RemoveAllActionItems();

                StartFadeAnimation(FadeAnimation.FADE_OUT);

                // The room name is hidden during the fade and set again in the callback, after
                // RefreshCurrentRoomItem has chosen the new room.
                RoomNameText.text = string.Empty;
                RoomNameImage.gameObject.SetActive(false);

                StartCoroutine(DelayMethod(0.5f, () =>
        {
            // Any open sub-room is closed so that the new main room is not shown under it.
            if (RoomManager.Instance.CurrentSubRoomRect != null && RoomManager.Instance.CurrentSubRoomRect.activeInHierarchy)
            {
                RoomManager.Instance.CurrentSubRoomRect.SetActive(false);
            }

            // The active room is switched only when eventId differs from the last room id. A move
            // to the same room keeps it active.
            if (!RoomManager.Instance.LastRoomItem.roomId.Equals(eventId))
            {
                // 遷移がある場合
                RoomManager.Instance.CurrentParentRoom.SetActive(false);
                targetRoom.SetActive(true);
            }

            // CurrentParentRoom still refers to the old room at this point, so the name check
            // tells whether a new room was created. LastParentRoom is destroyed only in that case,
            // and a reused room is kept.
            if (RoomManager.Instance.CurrentParentRoom != null && !RoomManager.Instance.CurrentParentRoom.name.Equals(eventId))
            {
                Destroy(RoomManager.Instance.LastParentRoom);
            }

            RoomManager.Instance.CurrentParentRoom = targetRoom;

            // The current room item must be updated before its name is shown, before LastRoomItem
            // copies it and before the first-visit messages read its roomId.
            RoomManager.Instance.RefreshCurrentRoomItem(eventId);

            RoomNameText.text = RoomManager.Instance.CurrentRoomItem.roomNameJP;
            RoomNameImage.gameObject.SetActive(true);

            RoomManager.Instance.LastRoomItem = RoomManager.Instance.CurrentRoomItem;

            StartFadeAnimation(FadeAnimation.FADE_IN);

            RefreshMoveButtons();

            // The flag is cleared only after the new room and buttons are set, then the room state
            // is saved.
            fadeAnimation = false;

            // Save process for room manager
            SaveRoomManagerItem();

            DisplayMessageAboutMove();

            // auto save
            if (AutoSave)
            {
                SaveProcess(false);
            }
        }));

            }
        }
    }

    /// <summary>
    /// A sub-room id is its parent background's name plus one trailing character. The sub-room is a
    /// child of that background, under RoomManager.Instance.BaseRoom.
    /// </summary>
    private void MoveSubRoom(string eventId)
    {
        if (eventId != null && !eventId.Equals(string.Empty))
        {
            // Entering this sub-room resets the Event1 touch point and object to visible with a
            // fully opaque white tint, so a faded object shows again.
            if (eventId.Equals("bg_game01_02a"))
            {
                Transform backgroundTransform = RoomManager.Instance.CurrentParentRoom.transform.Find("bg_game01_02a");
                if (backgroundTransform != null)
                {
                    Transform eventAreaTransform = backgroundTransform.Find("EventArea");

                    Transform event1Transform = eventAreaTransform.Find("Event1");
                    Transform touchPointTransform = event1Transform.Find("TouchPoint");
                    touchPointTransform.gameObject.SetActive(true);

                    Transform objectTransform = event1Transform.Find("Object");
                    objectTransform.gameObject.SetActive(true);

                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    // for ke022
                    if (saveData.gameBoolDatas.TryGetValueEx("ke022", false))
                    {
                        Transform event7Transform = eventAreaTransform.Find("Event7");
                        event7Transform.gameObject.SetActive(false);
                    }
                    else
                    {
                        Transform event7Transform = eventAreaTransform.Find("Event7");
                        FlashController flashController = event7Transform.GetComponent<FlashController>();
                        flashController.Restart();
                    }
                }
            }
            // Event9 is reset the same way, but only when a sub-room is already recorded in
            // RoomManager.
            if (eventId.Equals("bg_game01_04a"))
            {
                if (RoomManager.Instance.CurrentSubRoomRect != null)
                {
                    Transform backgroundTransform = RoomManager.Instance.CurrentParentRoom.transform.Find("bg_game01_04a");
                    Transform eventAreaTransform = backgroundTransform.Find("EventArea");

                    Transform event9Transform = eventAreaTransform.Find("Event9");
                    Transform touchPointTransform = event9Transform.Find("TouchPoint");
                    touchPointTransform.gameObject.SetActive(true);

                    Transform objectTransform = event9Transform.Find("Object");
                    objectTransform.gameObject.SetActive(true);

                    objectTransform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
            }

            // The last character is dropped to get the parent background's name. For example,
            // "bg_game01_02a" becomes "bg_game01_02".
            GameObject parentBackground = RoomManager.Instance.BaseRoom.transform.Find(eventId.Substring(0, eventId.Length - 1)).gameObject;

            if (parentBackground != null)
            {
                Resources.UnloadUnusedAssets();

                // The move is checked against the parent background's name, not the sub-room id.
                if (CheckAvailableToMove(RoomManager.Instance.CurrentRoomItem.roomId, parentBackground.name))
                {
                    PlaySoundEffect("se_move");

                    fadeAnimation = true;
                    CloseAllMoveButtons();


                    RemoveAllActionItems();


                    StartFadeAnimation(FadeAnimation.FADE_OUT);

                    GameObject grandChildRect = parentBackground.transform.Find(eventId).gameObject;

                    if (grandChildRect != null)
                    {
                        // The sub-room is redrawn before the delay, and the delay here is 0.3 s,
                        // shorter than the 0.5 s for a main room.
                        RefreshItemAndObjectInRoom(grandChildRect.transform);

                        RoomNameText.text = string.Empty;
                        RoomNameImage.gameObject.SetActive(false);

                        StartCoroutine(DelayMethod(0.3f, () =>
                {
                    grandChildRect.gameObject.SetActive(true);

                    // Only CurrentSubRoomRect changes; CurrentParentRoom stays the same for a
                    // sub-room move.
                    RoomManager.Instance.CurrentSubRoomRect = grandChildRect;

                    RoomManager.Instance.RefreshCurrentRoomItem(eventId);

                    RoomNameText.text = RoomManager.Instance.CurrentRoomItem.roomNameJP;
                    RoomNameImage.gameObject.SetActive(true);

                    StartFadeAnimation(FadeAnimation.FADE_IN);

                    RefreshMoveButtons();

                    fadeAnimation = false;

                    // Save process for room manager
                    SaveRoomManagerItem();

                    DisplayMessageAboutMove();

                    // auto save
                    if (AutoSave)
                    {
                        SaveProcess(false);
                    }
                }));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each of the five rooms shows its two lines only on the first visit. The keM flag is set
    /// right after the messages are queued, and a missing flag counts as not yet seen.
    /// </summary>
    private void DisplayMessageAboutMove()
    {
        // The checks use independent flags, but each compares a different roomId, so one call
        // opens at most one message set.
        if (!saveData.gameBoolDatas.TryGetValueEx("keM02", false) && RoomManager.Instance.CurrentRoomItem.roomId.Equals("bg_game01_02"))
        {
            List<string> messageList = new List<string>();
            messageList.Add("何か使える物はないだろうか");
            messageList.Add("使い込まれた丸テーブルやテレビが置かれている");

            CreateAndOpenMessages(PopupType.POPUP_MESSAGE, messageList);

            // save data refresh
            saveData.gameBoolDatas.AddOrReplace<string, bool>("keM02", true);
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM03", false) && RoomManager.Instance.CurrentRoomItem.roomId.Equals("bg_game01_03"))
        {
            List<string> messageList = new List<string>();
            messageList.Add("雨戸は閉まっているが、雨の音は聞こえない");
            messageList.Add("壁にペナントが貼られている");

            CreateAndOpenMessages(PopupType.POPUP_MESSAGE, messageList);

            // save data refresh
            saveData.gameBoolDatas.AddOrReplace<string, bool>("keM03", true);
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM04", false) && RoomManager.Instance.CurrentRoomItem.roomId.Equals("bg_game01_04"))
        {
            List<string> messageList = new List<string>();
            messageList.Add("タンスの上にはマトリョーシカが不気味に並んでいる");
            messageList.Add("仏壇、洋服ダンス、電話台が置かれている");

            CreateAndOpenMessages(PopupType.POPUP_MESSAGE, messageList);

            // save data refresh
            saveData.gameBoolDatas.AddOrReplace<string, bool>("keM04", true);
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM05", false) && RoomManager.Instance.CurrentRoomItem.roomId.Equals("bg_game02_01"))
        {
            List<string> messageList = new List<string>();
            messageList.Add("庭には木が植えられており、石の灯篭（とうろう）も見える");
            messageList.Add("やはり雨は降っていない");

            CreateAndOpenMessages(PopupType.POPUP_MESSAGE, messageList);

            // save data refresh
            saveData.gameBoolDatas.AddOrReplace<string, bool>("keM05", true);
        }
        if (!saveData.gameBoolDatas.TryGetValueEx("keM06", false) && RoomManager.Instance.CurrentRoomItem.roomId.Equals("bg_game02_02"))
        {
            List<string> messageList = new List<string>();
            messageList.Add("奥にあるのはお社（やしろ）だろうか");
            messageList.Add("近年では珍しい井戸がある");

            CreateAndOpenMessages(PopupType.POPUP_MESSAGE, messageList);

            // save data refresh
            saveData.gameBoolDatas.AddOrReplace<string, bool>("keM06", true);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the action back.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }

    /// <summary>
    /// Each field is written only when its source is non-null, so a null source leaves the value
    /// saved earlier. Nothing happens when saveData or its roomManagerItem is null.
    /// </summary>
    private void SaveRoomManagerItem()
    {
        if (saveData != null && saveData.roomManagerItem != null)
        {
            if (RoomManager.Instance.CurrentParentRoom != null)
            {
                saveData.roomManagerItem.rmCurrentParentRoomName = RoomManager.Instance.CurrentParentRoom.name;
            }
            if (RoomManager.Instance.CurrentSubRoomRect != null)
            {
                saveData.roomManagerItem.rmCurrentSubRoomRectName = RoomManager.Instance.CurrentSubRoomRect.name;
            }

            if (RoomManager.Instance.LastRoomItem != null)
            {
                saveData.roomManagerItem.rmLastRoomItem = RoomManager.Instance.LastRoomItem;
            }
            if (RoomManager.Instance.CurrentRoomItem != null)
            {
                saveData.roomManagerItem.rmCurrentRoomItem = RoomManager.Instance.CurrentRoomItem;
            }
        }
    }

    /// <summary>
    /// Because isShowActionResult is a local set to false, the cleanup below runs on every call.
    /// </summary>
    private void RemoveAllActionItems()
    {
        bool isShowActionResult = false;

        // not change
        if (!isShowActionResult)
        {
            // The loop runs backwards so RemoveAt does not shift items that are still to be
            // visited. Each item gets its default positions back when it needs them, and its sound
            // stops.
            for (int i = actionItems.Count - 1; i >= 0; i--)
            {
                ActionItem actionItem = actionItems[i];
                if (actionItem.actionNeedPosition)
                {
                    actionItem.actionObject.transform.position = new Vector3(actionItem.actionDefaultObjectPosition.x, actionItem.actionDefaultObjectPosition.y, actionItem.actionDefaultObjectPosition.z);
                    actionItem.actionCollider.transform.position = new Vector3(actionItem.actionDefaultColliderPosition.x, actionItem.actionDefaultColliderPosition.y, actionItem.actionDefaultColliderPosition.z);
                }

                if (actionItem.actionSoundCode != null && !actionItem.actionSoundCode.Equals(string.Empty))
                {
                    StopSoundEffect(actionItem.actionSoundCode);
                }

                actionItems.RemoveAt(i);
            }

            actionItems.Clear();
        }
    }

    /// <summary>
    /// Only one match is removed: the one nearest the end of the list, because of the break. Any
    /// earlier items with the same code stay.
    /// </summary>
    private void RemoveActionItemFromId(string actionId)
    {
        for (int i = actionItems.Count - 1; i >= 0; i--)
        {
            ActionItem actionItem = actionItems[i];
            if (actionItem.actionCode.Equals(actionId))
            {
                if (actionItem.actionNeedPosition)
                {
                    actionItem.actionObject.transform.position = new Vector3(actionItem.actionDefaultObjectPosition.x, actionItem.actionDefaultObjectPosition.y, actionItem.actionDefaultObjectPosition.z);
                    actionItem.actionCollider.transform.position = new Vector3(actionItem.actionDefaultColliderPosition.x, actionItem.actionDefaultColliderPosition.y, actionItem.actionDefaultColliderPosition.z);
                }

                if (actionItem.actionSoundCode != null && !actionItem.actionSoundCode.Equals(string.Empty))
                {
                    StopSoundEffect(actionItem.actionSoundCode);
                }

                actionItems.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// This drag handler is empty, so drag gestures have no effect here.
    /// </summary>
    public void OnGestureDrag(GestureInfo info)
    {
    }

    /// <summary>
    /// This flick handler is empty, so flick gestures have no effect here.
    /// </summary>
    public void OnGestureFlick(GestureInfo info)
    {
    }

    /// <summary>
    /// Returns the Image of the slot that shows item, or null. In single mode the search stops at
    /// the first matching or empty slot. With allRefresh, every slot is rebuilt from
    /// saveData.itemDatas.
    /// </summary>
    private Image RefreshItemListDisplay(bool allRefresh, bool alreadyExist, SaveGameFree.KeyItem item)
    {
        Image sceneImage = null;
        bool hitFlag = false;
        int slotIndex = 0;

        // initialize
        for (slotIndex = 0; slotIndex < content.childCount; slotIndex++)
        {
            RectTransform imageRectTransform = content.GetChild(slotIndex).Find("Image") as RectTransform;

            if (!allRefresh)
            {
                // existing item: update count
                if (alreadyExist && imageRectTransform.gameObject.activeInHierarchy && imageRectTransform.GetComponent<Image>().sprite.name.Equals(item.keyIconFileName))
                {
                    // same item
                    RectTransform textRectTransform = content.GetChild(slotIndex).Find("Text") as RectTransform;
                    Text text = textRectTransform.GetComponent<Text>();
                    text.text = item.keyCount.ToString();
                    if (!textRectTransform.gameObject.activeInHierarchy)
                    {
                        textRectTransform.gameObject.SetActive(true);
                    }

                    sceneImage = content.GetChild(slotIndex).Find("Image").GetComponent<Image>();

                    hitFlag = true;

                    break;
                }
                // new item: first empty slot
                if (!alreadyExist && !imageRectTransform.gameObject.activeInHierarchy)
                {
                    imageRectTransform.GetComponent<Image>().sprite = spriteAtlasItem.GetSprite(item.keyIconFileName);
                    // The sprite is renamed to the icon file name because the same-item check above
                    // finds existing items by comparing sprite names.
                    imageRectTransform.GetComponent<Image>().sprite.name = item.keyIconFileName;
                    imageRectTransform.gameObject.SetActive(true);

                    sceneImage = content.GetChild(slotIndex).Find("Image").GetComponent<Image>();

                    hitFlag = true;

                    break;

                }
            }
            else
            {
                // In full-refresh mode this loop only clears active slots, so the rebuild below
                // starts from an empty grid.
                if (imageRectTransform.gameObject.activeInHierarchy)
                {
                    imageRectTransform.GetComponent<Image>().sprite = null;

                    RectTransform textRectTransform = content.GetChild(slotIndex).Find("Text") as RectTransform;
                    Text text = textRectTransform.GetComponent<Text>();
                    text.text = string.Empty;

                    textRectTransform.gameObject.SetActive(false);
                    imageRectTransform.gameObject.SetActive(false);
                }
            }
        }

        // add item
        if (allRefresh)
        {
            // Slot i shows saveData.itemDatas[i]. Items past the slot count are kept in the save
            // but are not shown.
            for (int i = 0; i < saveData.itemDatas.Count && i < content.childCount; i++)
            {
                RectTransform imageRectTransform = content.GetChild(i).Find("Image") as RectTransform;
                
                SaveGameFree.KeyItem keyItem = saveData.itemDatas[i];
                imageRectTransform.GetComponent<Image>().sprite = spriteAtlasItem.GetSprite(keyItem.keyIconFileName);
                imageRectTransform.GetComponent<Image>().sprite.name = keyItem.keyIconFileName;

                // The first slot whose icon matches the target is returned. Names are compared
                // with their last character trimmed, so variants count as the same item.
                if (!hitFlag && item != null)
                {
                    // for item2-3
                    string imageName = keyItem.keyIconFileName;
                    string targetName = item.keyIconFileName;

                    // For example, icon "abc2" matches target "abc" through the first test and
                    // target "abc3" through the second. Both names need at least one character for
                    // Substring.
                    if (imageName.Substring(0, imageName.Length - 1).Equals(targetName) || imageName.Substring(0, imageName.Length - 1).Equals(targetName.Substring(0, targetName.Length - 1)))
                    {
                        sceneImage = content.GetChild(i).Find("Image").GetComponent<Image>();

                        hitFlag = true;
                    }
                }

                RectTransform textRectTransform = content.GetChild(i).Find("Text") as RectTransform;
                Text text = textRectTransform.GetComponent<Text>();

                // The count text is shown only from 2 up, so a single item shows an empty label.
                if (keyItem.keyCount >= 2)
                {
                    text.text = keyItem.keyCount.ToString();
                }
                else
                {
                    text.text = string.Empty;
                }

                if (!textRectTransform.gameObject.activeInHierarchy)
                {
                    textRectTransform.gameObject.SetActive(true);
                }
                imageRectTransform.gameObject.SetActive(true);
            }
        }

        // Every slot's background is set to "bg_item02" when it holds an item and to "bg_item01"
        // when it is empty. This runs in both modes.
        for(int i=0; i < content.childCount; ++i)
        {
            RectTransform imageRectTransform = content.GetChild(i).Find("Image") as RectTransform;

            Image bgImage = content.GetChild(i).Find("BackgroundImage").GetComponent<Image>();
            if(imageRectTransform.gameObject.activeInHierarchy)
            {
                if(!bgImage.name.Equals("bg_item02"))
                {
                    bgImage.sprite = spriteAtlasParts.GetSprite("bg_item02");
                    bgImage.sprite.name = "bg_item02";
                }
            }
            else
            {
                if (!bgImage.name.Equals("bg_item01"))
                {
                    bgImage.sprite = spriteAtlasParts.GetSprite("bg_item01");
                    bgImage.sprite.name = "bg_item01";
                }
            }
        }

        return sceneImage;
    }

    /// <summary>
    /// Every slot is emptied and given the empty background, whatever its current state. No saved
    /// item data changes.
    /// </summary>
    private void ResetItemListDisplay()
    {
        for (int slotIndex = 0; slotIndex < content.childCount; slotIndex++)
        {
            RectTransform imageRectTransform = content.GetChild(slotIndex).Find("Image") as RectTransform;

            imageRectTransform.GetComponent<Image>().sprite = null;

            RectTransform textRectTransform = content.GetChild(slotIndex).Find("Text") as RectTransform;
            Text text = textRectTransform.GetComponent<Text>();
            text.text = string.Empty;

            textRectTransform.gameObject.SetActive(false);
            imageRectTransform.gameObject.SetActive(false);

            Image bgImage = content.GetChild(slotIndex).Find("BackgroundImage").GetComponent<Image>();
            if (!bgImage.name.Equals("bg_item01"))
            {
                bgImage.sprite = spriteAtlasParts.GetSprite("bg_item01");
                bgImage.sprite.name = "bg_item01";
            }
        }
    }

    /// <summary>
    /// This destroy handler is empty, so nothing is released here.
    /// </summary>
    public void OnDestroy()
    {
    }

    /// <summary>
    /// Returns true only when saveData exists and its saved flag is set; a null saveData gives
    /// false.
    /// </summary>
    private bool CheckSaveDataExist()
    {
        bool result = false;

        if (saveData == null || !saveData.saved)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        return result;
    }
}
