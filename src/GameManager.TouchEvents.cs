/*
 * Runs the events attached to a tapped spot. CheckAndGoTouchEvent walks
 * currentTouchEvent.eventItemList in order and skips entries whose flag in saveData.gameBoolDatas
 * is already true or whose lock ids are unmet, then carries out the first entry that succeeds. Key
 * events are routed by id through CallKeyEvent, object actions go through ObjectActionPlay, and a
 * plain description falls back to DisplayObjectMessage. Progress is kept as string flags in
 * gameBoolDatas, and actionItems records objects that were moved or faded, so a running action can
 * satisfy a lock and a second tap can undo it. The LOOK_SPARE and LOOK_GIMMICK branches store the
 * spot's Object and Item children in two linked fields, which a later GET_ITEM tap reads to hide
 * the matching background copy.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using DialogUI;
using SaveGameFree;
using RotaryHeart.Lib.SerializableDictionary;
using Amazon.SimpleNotificationService.Model;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    // イベント可否確認～操作
    private bool CheckAndGoTouchEvent(RectTransform rectTransform)
    {
        // Returns true unless a matching event refuses the tap. The value is cleared when
        // CheckAvailableToTouch rejects one of the listed event types, when OBJECT_ACTION runs, or
        // when CallKeyEvent reports a handled key event. With no touch event, a null or empty
        // list, or no usable entry, nothing runs and true comes back.
        bool isTap = true;

        // Entries are tried in list order and the loop stops at the first one whose handler sets
        // isCallEvent, so earlier entries take priority. For example, if entry 0 is already
        // flagged done and entry 1 is an available MOVE_MAIN_ROOM, entry 1 moves the room and
        // entry 2 is never looked at.
        if (currentTouchEvent != null && currentTouchEvent.eventItemList != null && currentTouchEvent.eventItemList.Count > 0)
        {
            bool isCallEvent = false;
            for (int i = 0; i < currentTouchEvent.eventItemList.Count && isCallEvent == false; i++)
            {
                // currentTouchEventIndex is shared state written on every pass. Because the loop
                // ends right after the firing entry, or breaks on a rejected touch, it is left at
                // that entry's index, or at the last index tried when nothing fired.
                currentTouchEventIndex = i;
                EventItem thisEventItem = currentTouchEvent.eventItemList[i];

                bool isEventAvailable = true;
                if (thisEventItem != null)
                {
                    // archive flag has been set
                    if (saveData.gameBoolDatas.TryGetValueEx(thisEventItem.eventId, false))
                    {
                        isEventAvailable = false;
                    }
                    else
                    {
                        // An entry is locked when any non-null, non-empty id in eventLockIdList is
                        // neither flagged true in gameBoolDatas nor the actionCode of an entry in
                        // actionItems. A lock id is therefore satisfied either by its saved flag
                        // or while ObjectActionPlay holds a recorded action with that code. An
                        // empty lock list leaves the entry unlocked.
                        bool isLockEvent = false;
                        for (int j = 0; j < thisEventItem.eventLockIdList.Count && isLockEvent == false; j++)
                        {
                            string thisEventLockItemId = thisEventItem.eventLockIdList[j];
                            if (
                                thisEventLockItemId != null
                                && !thisEventLockItemId.Equals(String.Empty)
                                && !saveData.gameBoolDatas.TryGetValueEx(thisEventLockItemId, false)
                                )
                            {
                                //action中かどうかチェック
                                bool isEventInAction = false;
                                // Linear search of actionItems by actionCode; one match is enough
                                // to treat this lock id as satisfied.
                                for (int x = 0; x < actionItems.Count; x++)
                                {
                                    ActionItem thisActionItem = actionItems[x];
                                    if (thisActionItem.actionCode.Equals(thisEventLockItemId))
                                    {
                                        isEventInAction = true;
                                        break;
                                    }
                                }

                                if (!isEventInAction)
                                {
                                    isLockEvent = true;
                                }
                            }
                        }

                        if (isLockEvent)
                        {
                            isEventAvailable = false;
                        }
                    }
                }
                else
                {
                    // A null entry is skipped rather than stopping the scan.
                    isEventAvailable = false;
                }

                if (isEventAvailable)
                {
                    // When the touch check for the current room fails, the eleven listed types end
                    // the whole scan with isTap false, so no later entry runs. Types outside the
                    // list, such as KEY_EVENT and DISPLAY_MESSAGE, go on to the switch regardless
                    // of the check.
                    if (!CheckAvailableToTouch(SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId, rectTransform, thisEventItem))
                    {
                        if(thisEventItem.eventType == EventType.GET_ITEM || thisEventItem.eventType == EventType.OBJECT_CHANGE_STATE || thisEventItem.eventType ==  EventType.MOVE_MAIN_ROOM 
                            || thisEventItem.eventType == EventType.MOVE_SUB_ROOM || thisEventItem.eventType ==  EventType.LOOK_SPARE || thisEventItem.eventType ==  EventType.ITEM_CHANGE_STATE 
                            || thisEventItem.eventType ==  EventType.ITEM_SYNTHESIZE || thisEventItem.eventType == EventType.ITEM_CHANGE_SELF || thisEventItem.eventType == EventType.OBJECT_ACTION
                            || thisEventItem.eventType ==  EventType.ITEM_DISASSEMBLE || thisEventItem.eventType == EventType.LOOK_GIMMICK
                         )
                        {
                            isTap = false;
                            break;
                        }
                    }

                    // A handler sets isCallEvent only when it did something. Leaving it false lets
                    // the for loop try the next entry, while true ends the loop through its
                    // condition.
                    switch (thisEventItem.eventType)
                    {
                        case EventType.GET_ITEM:
                            // Pickup only happens while the spot's Object child exists and is
                            // visible in the hierarchy; otherwise isCallEvent stays false and the
                            // scan tries the next entry.
                            Transform objectTransform = rectTransform.Find("Object");
                            if (objectTransform != null && objectTransform.gameObject.activeInHierarchy)
                            {
                                // AddKeyItem decides whether the pickup succeeds. Only on success
                                // are the extra flags written, the popup opened, the Object hidden
                                // and the pickup remembered in gameBoolDatas.
                                isCallEvent = AddKeyItem(thisEventItem.eventId, false, false);
                                if (isCallEvent)
                                {
                                    // Two item ids also set an extra progress flag when picked up,
                                    // and other entries can use that flag as a lock id or archive
                                    // flag.
                                    if (thisEventItem.eventId.Equals("item022"))
                                    {
                                        saveData.gameBoolDatas.AddOrReplace("ke022", true);
                                    }
                                    if (thisEventItem.eventId.Equals("item021"))
                                    {
                                        saveData.gameBoolDatas.AddOrReplace("ke010S", true);
                                    }

                                    OpenPopupArea();
                                    // Hiding the Object makes the activeInHierarchy test above
                                    // fail next time, so a second tap on the same spot does not
                                    // pick the item up again.
                                    objectTransform.gameObject.SetActive(false);

                                    RoomItem currentRoomItem = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem;
                                    // The spot's grandparent node name is compared with the
                                    // current room id. A different name means the spot sits
                                    // outside the current room's own hierarchy, and the flag key
                                    // is then built from that grandparent name instead of the room
                                    // id.
                                    if (!(currentRoomItem.roomId.Equals(rectTransform.parent.parent.name)))
                                    {

                                        // A grandparent name of a single character writes no flag
                                        // at all.
                                        if (rectTransform.parent.parent.name.Length == 1)
                                        {
                                        }
                                        else if (objectTransform.gameObject.GetComponent<SpriteRenderer>() != null)
                                        {
                                            // The sprite name's last character is dropped when it
                                            // falls in the pattern's letter range, so state
                                            // variants share one key: 'box01b' becomes 'box01',
                                            // while 'box012' is kept whole. The key joins the
                                            // grandparent, spot, Object and trimmed sprite names
                                            // with single spaces, for example 'roomX Event1 Object
                                            // box01'.
                                            var spriteRename = objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                                            if (!Regex.IsMatch(spriteRename.Substring(spriteRename.Length - 1), @"[^a-zA-z]"))
                                            {
                                                spriteRename = spriteRename.Substring(0, spriteRename.Length - 1);
                                            }
                                            // The flag is only written while it is still false, so
                                            // repeat pickups never rewrite it. The background-copy
                                            // step below runs only alongside that first write.
                                            if (!saveData.gameBoolDatas.TryGetValueEx(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + spriteRename, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + spriteRename, true);
                                                // The copy of the same object in the background room
                                                // (the spot's Item) is flagged under its own node name
                                                // and hidden too, so the item does not still show
                                                // there after the popup closes, a move or a reload.
                                                if (linkedBackgroundItemForPopup != null && !saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteRename, false))
                                                {
                                                    saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteRename, true);
                                                    linkedBackgroundItemForPopup.gameObject.SetActive(false);
                                                }
                                            }
                                        }
                                        else if (objectTransform.gameObject.GetComponent<Image>() != null)
                                        {
                                            // Same keying as the SpriteRenderer branch, but for UI
                                            // Image objects. SpriteRenderer is checked first, so
                                            // an Object carrying both is keyed from the
                                            // SpriteRenderer sprite.
                                            var spriteRename = objectTransform.gameObject.GetComponent<Image>().sprite.name;
                                            if (!Regex.IsMatch(spriteRename.Substring(spriteRename.Length - 1), @"[^a-zA-z]"))
                                            {
                                                spriteRename = spriteRename.Substring(0, spriteRename.Length - 1);
                                            }
                                            if (!saveData.gameBoolDatas.TryGetValueEx(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + spriteRename, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(rectTransform.parent.parent.name + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + spriteRename, true);
                                                // As in the SpriteRenderer branch, the background
                                                // copy is keyed by the current room id, the Item's
                                                // parent name, the Item's own name and the same
                                                // trimmed sprite name. It is only flagged and hidden
                                                // when that key is not already true.
                                                if (linkedBackgroundItemForPopup != null && !saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteRename, false))
                                                {
                                                    saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + linkedBackgroundItemForPopup.parent.gameObject.name + " " + linkedBackgroundItemForPopup.gameObject.name + " " + spriteRename, true);
                                                    linkedBackgroundItemForPopup.gameObject.SetActive(false);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Inside the current room the key uses the room id and the
                                        // full, untrimmed sprite name, e.g. 'roomX Event1 Object
                                        // box01b', and no background copy is touched.
                                        if (objectTransform.gameObject.GetComponent<SpriteRenderer>() != null)
                                        {
                                            if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name, true);
                                            }
                                        }
                                        else if (objectTransform.gameObject.GetComponent<Image>() != null)
                                        {
                                            if (!saveData.gameBoolDatas.TryGetValueEx(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + objectTransform.gameObject.GetComponent<Image>().sprite.name, false))
                                            {
                                                saveData.gameBoolDatas.AddOrReplace(currentRoomItem.roomId + " " + rectTransform.gameObject.name + " " + objectTransform.gameObject.name + " " + objectTransform.gameObject.GetComponent<Image>().sprite.name, true);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case EventType.OBJECT_CHANGE_STATE:
                            // Fires only when the popup-dialog object change succeeds; a false
                            // result lets the scan try the next entry.
                            if (ChangeStateOfObjectInPopupDialog2(thisEventItem.eventRequirementId, thisEventItem.eventIdSuffix))
                            {
                                isCallEvent = true;
                            }
                            break;
                        case EventType.MOVE_MAIN_ROOM:
                            // Room moves always count as handled, so they end the scan.
                            MoveMainRoom(thisEventItem.eventId);
                            isCallEvent = true;
                            break;
                        case EventType.MOVE_SUB_ROOM:
                            MoveSubRoom(thisEventItem.eventId);
                            isCallEvent = true;
                            break;
                        case EventType.LOOK_SPARE:
                            bool isShowCallEvent = true;
                            // For this one spare id, while a sub room is open, the popup is not
                            // shown if the Object under bg_game01_02a/EventArea/Event1 in the
                            // parent room is still visible. The scan then goes on to later
                            // entries.
                            if (thisEventItem.eventId.Equals("spare009") && SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null)
                            {
                                Transform parentRoomTransform = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find("bg_game01_02a");
                                if (parentRoomTransform != null)
                                {
                                    Transform eventAreaTransform = parentRoomTransform.Find("EventArea");
                                    Transform bgEvent1 = eventAreaTransform.Find("Event1");
                                    Transform bgObject = bgEvent1.Find("Object");
                                    if (bgObject.gameObject.activeInHierarchy)
                                    {
                                        isShowCallEvent = false;
                                    }
                                }
                            }
                            if (isShowCallEvent)
                            {
                                // The spot's Object and Item are stored before the popup opens.
                                // GET_ITEM reads linkedBackgroundItemForPopup to flag and hide the
                                // background copy of an item taken inside the popup. A missing
                                // child leaves the field null, which skips that step.
                                linkedBackgroundObjectForPopup = rectTransform.Find("Object");
                                linkedBackgroundItemForPopup = rectTransform.Find("Item");

                                // Every LOOK_SPARE and LOOK_GIMMICK entry makes these two calls in
                                // this order: the dialog content is set first, then the dialog is
                                // prepared to open.
                                ChangeItemInPopupDialog2(thisEventItem.eventId);
                                PrepareOpenItemInPopupDialog2(thisEventItem.eventId);
                                isCallEvent = true;
                            }
                            break;
                        case EventType.KEY_EVENT:
                            // The target handed to the key handler is the spot's Object child if
                            // present, else its Item child, else null. Unity's object-to-bool
                            // conversion makes a missing child test false.
                            Transform target = null;
                            if (rectTransform.Find("Object"))
                            {
                                target = rectTransform.Find("Object");
                            }
                            else if (rectTransform.Find("Item"))
                            {
                                target = rectTransform.Find("Item");
                            }
                            // A key event always ends the scan, whether or not its handler acted.
                            // isTap takes CallKeyEvent's result, which is false when the handler
                            // reported that it handled the tap.
                            isTap = CallKeyEvent(thisEventItem, target);
                            isCallEvent = true;
                            break;
                        case EventType.ITEM_CHANGE_STATE:
                            if (ChangeStateOfItemInPopupDialog1(thisEventItem))
                            {
                                isCallEvent = true;
                            }
                            break;
                        case EventType.ITEM_SYNTHESIZE:
                            // The synthesis sound plays only when the synthesis check succeeds.
                            if (CheckAndSynthesizeItemInPopupDialog1())
                            {
                                isCallEvent = true;
                                PlaySoundEffect("se_synthitem");
                            }
                            break;
                        case EventType.ITEM_CHANGE_SELF:
                            if (CheckAndChangeItemInPopupDialog1(thisEventItem.eventRequirementId, thisEventItem.eventId))
                            {
                                isCallEvent = true;
                            }
                            break;
                        case EventType.OBJECT_ACTION:
                            // OBJECT_ACTION clears isTap before the call, so the tap is reported
                            // as consumed even when ObjectActionPlay declines and the scan moves
                            // on.
                            isTap = false;
                            isCallEvent = ObjectActionPlay(thisEventItem, rectTransform.Find("Object"), rectTransform.Find("TouchPoint"));
                            break;
                        case EventType.ITEM_DISASSEMBLE:
                            // When the suffix is non-empty, the state change runs after the
                            // disassembly attempt whatever that attempt returned, and its own
                            // result is not used.
                            isCallEvent = CheckAndDisassembleItemInPopupDialog1(thisEventItem.eventRequirementId);
                            if (!thisEventItem.eventIdSuffix.Equals(String.Empty))
                            {
                                ChangeStateOfItemInPopupDialog1(thisEventItem);
                            }
                            break;
                        case EventType.LOOK_GIMMICK:
                            // Same bookkeeping as LOOK_SPARE, but for dialog 3 and with no extra
                            // visibility condition, so this branch always ends the scan.
                            linkedBackgroundObjectForPopup = rectTransform.Find("Object");
                            linkedBackgroundItemForPopup = rectTransform.Find("Item");

                            ChangeItemInPopupDialog3(thisEventItem.eventId);
                            PrepareOpenItemInPopupDialog3(thisEventItem.eventId);
                            isCallEvent = true;
                            break;
                        case EventType.DISPLAY_MESSAGE:
                            if (thisEventItem.eventMessageList != null && thisEventItem.eventMessageList.Count > 0)
                            {
                                // A non-empty message list is shown and ends the scan.
                                CreateAndOpenMessages(thisEventItem.eventMessageType, thisEventItem.eventMessageList);
                                isCallEvent = true;
                            }
                            else
                            {
                                // DisplayObjectMessage returns true once a description is shown, so
                                // the scan stops there; with none shown it goes on to later events.
                                isCallEvent = DisplayObjectMessage(rectTransform);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        return isTap;
    }

    /// <summary>
    /// Maps a key event id to its handler and turns the handler's success into the returned tap
    /// flag: true from the handler gives false here, meaning the tap was consumed. Ids not listed,
    /// and handlers that return false, leave the result true. Handlers differ in what they receive;
    /// several take the event item and the target chosen in CheckAndGoTouchEvent, which may be
    /// null.
    /// </summary>
    private bool CallKeyEvent(EventItem thisEventItem, Transform objectTransform)
    {
        bool isTap = true;
        switch (thisEventItem.eventId)
        {
            case "ke001":
                if (CallKeyEvent001(thisEventItem))
                {
                    isTap = false;
                }
                break;
            case "ke002":
                if (CallKeyEvent002())
                {
                    isTap = false;
                }
                break;
            case "ke003":
                if (CallKeyEvent003(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke004":
                if (CallKeyEvent004())
                {
                    isTap = false;
                }
                break;
            case "ke005":
                if (CallKeyEvent005(thisEventItem))
                {
                    isTap = false;
                }
                break;
            case "ke006":
                if (CallKeyEvent006(thisEventItem))
                {
                    isTap = false;
                }
                break;
            case "ke007":
                if (CallKeyEvent007(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke008":
                if (CallKeyEvent008())
                {
                    isTap = false;
                }
                break;
            case "ke009A":
                if (CallKeyEvent009A(objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke009B":
                if (CallKeyEvent009B(objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke009C":
                if (CallKeyEvent009C(objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke009D":
                if (CallKeyEvent009D(objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke010":
                if (CallKeyEvent010(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke011":
                if (CallKeyEvent011(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke012":
                if (CallKeyEvent012(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke013":
                if (CallKeyEvent013(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke014":
                if (CallKeyEvent014(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke015":
                if (CallKeyEvent015(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke016":
                if (CallKeyEvent016(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke017":
                if (CallKeyEvent017())
                {
                    isTap = false;
                }
                break;
            case "ke018":
                if (CallKeyEvent018(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke019":
                if (CallKeyEvent019(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke020":
                if (CallKeyEvent020())
                {
                    isTap = false;
                }
                break;
            case "ke021":
                if (CallKeyEvent021(thisEventItem, objectTransform))
                {
                    isTap = false;
                }
                break;
            case "ke023":
                if (CallKeyEvent023())
                {
                    isTap = false;
                }
                break;
            default:
                break;
        }
        return isTap;
    }

    /// <summary>
    /// Toggles a moving or fading action on a spot's Object. The first tap records an ActionItem
    /// and starts its motion; a later tap on the same Object and TouchPoint pair is either ignored
    /// while the animation runs or undoes the action. Returns true only when a new action was
    /// started, and nothing happens unless both children exist and the Object is active.
    /// </summary>
    private bool ObjectActionPlay(EventItem thisEventItem, Transform actionObjectTransform, Transform actionColliderTransform)
    {
        bool isCallEvent = false;

        if (actionObjectTransform != null && actionColliderTransform != null && actionObjectTransform.gameObject.activeInHierarchy)
        {

            //選択アイテムIDチェックって
        if (
			thisEventItem.eventRequirementId != null
			&& !thisEventItem.eventRequirementId.Equals(String.Empty)
			&& currentSelectedItem != null
			&& !currentSelectedItem.keyId.Equals(String.Empty)
			&& !thisEventItem.eventRequirementId.Equals(currentSelectedItem.keyId)
			)
		{
			// Reached when a required item id is set and the selected item has a different,
			// non-empty key. With nothing selected, or a selected item with an empty key, the
			// check is passed and the action may still start.
			return isCallEvent;
		}

            // Stays true unless a matching action is found (still animating, or undone); a true
            // value means a new action gets recorded and started below.
            bool kageOrHikari = true;

            // The search compares both GameObjects, so the same Object with a different TouchPoint
            // counts as a separate action.
            if (actionItems != null && actionItems.Count > 0)
            {
                bool isFound = false;
                ActionItem thisActionItem = null;
                for (int i = 0; i < actionItems.Count; i++)
                {
                    thisActionItem = actionItems[i];
                    if (thisActionItem.actionObject == actionObjectTransform.gameObject && thisActionItem.actionCollider == actionColliderTransform.gameObject)
                    {
                        isFound = true;
                        break;
                    }
                }

                // isFound is needed because thisActionItem keeps the last entry visited even when
                // nothing matched.
                if (isFound && thisActionItem != null)
                {
                    // For actions that moved the Object, the saved start positions are written
                    // back first on every repeat tap, whether that tap is then ignored or removes
                    // the action.
                    if (thisActionItem.actionNeedPosition)
                    {
                        actionObjectTransform.position = new Vector3(thisActionItem.actionDefaultObjectPosition.x, thisActionItem.actionDefaultObjectPosition.y, thisActionItem.actionDefaultObjectPosition.z);
                        actionColliderTransform.position = new Vector3(thisActionItem.actionDefaultColliderPosition.x, thisActionItem.actionDefaultColliderPosition.y, thisActionItem.actionDefaultColliderPosition.z);
                    }

                    // A fader or switcher that is still tweening means the action is
                    // mid-animation; the tap is ignored and the entry stays in actionItems.
                    if (actionObjectTransform.transform.GetComponent<ObjectFader>() != null && actionObjectTransform.transform.GetComponent<ObjectFader>().iTweenMoving)
                    {
                        // if still in moving
                        kageOrHikari = false;
                    }
                    else if (actionObjectTransform.transform.GetComponent<ObjectSwitcher>() != null && actionObjectTransform.transform.GetComponent<ObjectSwitcher>().iTweenMoving)
                    {
                        // if still in moving
                        kageOrHikari = false;
                    }
                    else
                    {
                        // The finished action is removed and nothing new is started, so a second
                        // tap puts the object back.
                        RemoveActionItemFromId(thisActionItem.actionCode);
                        kageOrHikari = false;
                    }
                }
            }

            if (kageOrHikari)
            {
                ActionItem newActionItem = new ActionItem();
                // actionNumber is one more than the list size before the add, e.g. 3 when two
                // actions are already recorded.
                newActionItem.actionNumber = actionItems.Count + 1;
                newActionItem.actionObject = actionObjectTransform.gameObject;
                newActionItem.actionCollider = actionColliderTransform.gameObject;

                // Start positions are saved as world positions while popupDialog2 is open and as
                // local positions otherwise.
                if (popupDialog2.activeInHierarchy)
                {
                    newActionItem.actionDefaultObjectPosition = new Vector3(actionObjectTransform.position.x, actionObjectTransform.position.y, actionObjectTransform.position.z);
                    newActionItem.actionDefaultColliderPosition = new Vector3(actionColliderTransform.position.x, actionColliderTransform.position.y, actionColliderTransform.position.z);
                }
                else
                {
                    newActionItem.actionDefaultObjectPosition = new Vector3(actionObjectTransform.localPosition.x, actionObjectTransform.localPosition.y, actionObjectTransform.localPosition.z);
                    newActionItem.actionDefaultColliderPosition = new Vector3(actionColliderTransform.localPosition.x, actionColliderTransform.localPosition.y, actionColliderTransform.localPosition.z);
                }
                // The event id becomes actionCode. RemoveActionItemFromId removes entries by this
                // key, and the lock check in CheckAndGoTouchEvent matches lock ids against it.
                newActionItem.actionCode = thisEventItem.eventId;
                actionItems.Add(newActionItem);


                // Each id picks a sound and a motion. Fading ids call ObjectFader.FadeOut with a
                // duration of 1 or 0.1 and leave actionNeedPosition false. ac006 and ac007 instead
                // move the Object and its TouchPoint by -1.5 on x or -0.5 on y, computed from
                // localPosition, and set actionNeedPosition so the repeat tap restores them.
                switch (thisEventItem.eventId)
                {
                    case "ac001":
                        PlaySoundEffect("se_woodenbox");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac002":
                        PlaySoundEffect("se_opendrawer");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac003":
                        PlaySoundEffect("se_woodenbox");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac004":
                        PlaySoundEffect("se_openbox1");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac005":
                        PlaySoundEffect("se_woodenbox");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac006":
                        PlaySoundEffect("se_cushion");
                        newActionItem.actionNeedPosition = true;
                        actionObjectTransform.position = new Vector3(actionObjectTransform.localPosition.x - 1.5f, actionObjectTransform.localPosition.y, actionObjectTransform.localPosition.z);
                        actionColliderTransform.position = new Vector3(actionColliderTransform.localPosition.x - 1.5f, actionColliderTransform.localPosition.y, actionColliderTransform.localPosition.z);
                        break;
                    case "ac007":
                        PlaySoundEffect("se_cushion");
                        newActionItem.actionNeedPosition = true;
                        actionObjectTransform.position = new Vector3(actionObjectTransform.localPosition.x, actionObjectTransform.localPosition.y - 0.5f, actionObjectTransform.localPosition.z);
                        actionColliderTransform.position = new Vector3(actionColliderTransform.localPosition.x, actionColliderTransform.localPosition.y - 0.5f, actionColliderTransform.localPosition.z);
                        break;
                    case "ac008":
                        PlaySoundEffect("se_opendrawer");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac009":
                        PlaySoundEffect("se_woodenbox");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac010":
                        PlaySoundEffect("se_openbox1");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac011":
                        PlaySoundEffect("se_opendrawer");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac012":
                        PlaySoundEffect("se_openbox2");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac013":
                        PlaySoundEffect("se_wooden");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        // Besides fading, this action sets one progress flag to true and another
                        // to false, then refreshes the parent room's items and objects so the room
                        // reflects the new flags.
                        saveData.gameBoolDatas.AddOrReplace("ke009S", true);
                        saveData.gameBoolDatas.AddOrReplace("ke009", false);
                        RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));
                        break;
                    case "ac014":
                        PlaySoundEffect("se_breakwall");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac015":
                        PlaySoundEffect("se_openbox2");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac016":
                        PlaySoundEffect("se_opendrawer");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac017":
                        PlaySoundEffect("se_openbox2");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac018":
                        PlaySoundEffect("se_putstep");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    case "ac019":
                        PlaySoundEffect("se_putstep");
                        newActionItem.actionNeedPosition = false;
                        actionObjectTransform.transform.GetComponent<ObjectFader>().FadeOut(false, 0.1f, false, "y", 0f, false, "x", 0f);
                        break;
                    // An unknown id is still recorded and reported as started, but it gets no
                    // sound or motion and keeps actionNeedPosition at its default.
                    default:
                        break;
                }

                isCallEvent = true;
            }
        }
        return isCallEvent;
    }



    /// <summary>
    /// Shows the Japanese description of the spot's Object as a message popup. The ObjectItem is
    /// looked up by sprite name, Image before SpriteRenderer, first with the last character removed
    /// and then with the full name. Returns true only when a non-empty description was shown, which
    /// lets CheckAndGoTouchEvent stop its scan.
    /// </summary>
    private bool DisplayObjectMessage(Transform rectTransform)
    {
        bool isCallEvent = false;

        Transform objectTransform = null;
        if (rectTransform.Find("Object"))
        {
            objectTransform = rectTransform.Find("Object");
        }

        // Without an Object child, or when its sprite matches no ObjectItem, nothing is shown and
        // false is returned.
        if (objectTransform != null)
        {
            ObjectItem thisObjectItem = null;
            if (objectTransform.gameObject.GetComponent<Image>() != null)
            {
                // Example: for sprite 'desk01a' the id 'desk01' is tried first and 'desk01a'
                // second. A name with no variant letter, such as 'desk01', tries 'desk0' before
                // 'desk01'.
                if (ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<Image>().sprite.name.Substring(0, objectTransform.gameObject.GetComponent<Image>().sprite.name.Length - 1)) != null)
                {
                    thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<Image>().sprite.name.Substring(0, objectTransform.gameObject.GetComponent<Image>().sprite.name.Length - 1));
                }
                else if (ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<Image>().sprite.name) != null)
                {
                    thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<Image>().sprite.name);
                }
            }
            else if (objectTransform.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                if (ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name.Substring(0, objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name.Length - 1)) != null)
                {
                    thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name.Substring(0, objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name.Length - 1));
                }
                else if (ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name) != null)
                {
                    thisObjectItem = ObjectItems.GetObjectItemFromId(objectTransform.gameObject.GetComponent<SpriteRenderer>().sprite.name);
                }
            }

            // Only objectDescriptionJP is read; a missing item or an empty description leaves
            // messageText empty and nothing is shown.
            string messageText = String.Empty;
            if (thisObjectItem != null && thisObjectItem.objectDescriptionJP != null && !thisObjectItem.objectDescriptionJP.Equals(String.Empty))
            {
                messageText = thisObjectItem.objectDescriptionJP;
            }

            if (messageText != null && !messageText.Equals(String.Empty))
            {
                // The message popup is created first and the popup area opened after it, the same
                // open call GET_ITEM makes after a pickup.
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, messageText, false, false, null, null, null, null);
                OpenPopupArea();
                isCallEvent = true;
            }
        }

        return isCallEvent;
    }

}
