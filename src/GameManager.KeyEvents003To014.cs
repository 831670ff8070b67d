/*
 * Handles key-item events: each method checks a saved flag in saveData.gameBoolDatas, the keyId of
 * the selected inventory item and, in most cases, the clicked object, which it looks up by sprite
 * name through ObjectItems.GetObjectItemFromId. When all of these match, the method may remove or
 * give back an item, plays a sound, shows a message through CreatePopupItem followed by
 * OpenPopupArea, and stores the flag. It then shows, hides or fades a linked object, and some
 * methods refresh the current room. Flags are read with a default of false, so a key that was
 * never written counts as not done. Some flags are combined: ke009A to ke009D together set ke009,
 * and the events for 010, 011 and 014 remove the selected item only once sibling flags are also
 * set. Each method returns true only when its action took place.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.SimpleNotificationService;
using Amazon.SimpleNotificationService.Model;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Places item007 on object012 once. The item is consumed, and eventLinkedObject1 is then
    /// hidden. If any check fails, the method returns false and shows no message.
    /// </summary>
    bool CallKeyEvent003(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        // The object id is the Image sprite's name without its last character. For example, a
        // sprite named "object0121" looks up "object012". An empty sprite name gives Substring a
        // length of -1, which throws ArgumentOutOfRangeException.
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        // The && chain short-circuits, so objectItem is confirmed non-null before objectId is
        // read, and a set ke003 flag skips every other check.
        if (!saveData.gameBoolDatas.TryGetValueEx("ke003", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item007") &&
            objectItem.objectId.Equals("object012"))
        {
            // Success depends on RemoveKeyItem returning true. If the removal fails, no sound,
            // message or flag follows, and the player can try again.
            if (RemoveKeyItem(currentSelectedItem.keyId))
            {
                isSucceeded = true;
                PlaySoundEffect("se_key1");

                string message = string.Empty;

                // おもちゃの車を取り付けた！
                message = ("おもちゃの車を取り付けた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                // The flag is stored last, so once it is set the guard above refuses any further
                // use of item007 here.
                saveData.gameBoolDatas.AddOrReplace("ke003", true);
            }
        }

        if (isSucceeded)
        {
            // Alpha 0 makes the linked Image fully transparent while its GameObject stays active.
            // This runs only after a successful placement.
            thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }

        return isSucceeded;
    }

    /// <summary>
    /// Needs only an unset ke004 flag and item009 selected. No clicked object is examined here.
    /// </summary>
    bool CallKeyEvent004()
    {
        bool isSucceeded = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke004", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item009"))
            {
                // isSucceeded takes the result of RemoveKeyItem directly, so a failed removal
                // skips the sound, the flag and the popup together.
                isSucceeded = RemoveKeyItem(currentSelectedItem.keyId);
            }

            if (isSucceeded)
            {
                PlaySoundEffect("se_key1");

                saveData.gameBoolDatas.AddOrReplace("ke004", true);

                string message = string.Empty;

                // ガラス扉のカギを開けた
                message = ("ガラス扉のカギを開けた");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Manages one slot that holds either item012, shown through eventLinkedObject1, or item013,
    /// shown through eventLinkedObject2. An item can be placed only while both ke005A and ke005B
    /// are unset, so at most one of the two flags is ever true. Clicking a filled slot returns its
    /// item whatever is selected, and the method then reports true.
    /// </summary>
    bool CallKeyEvent005(EventItem thisEventItem)
    {
        bool isSucceeded = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke005A", false) && !saveData.gameBoolDatas.TryGetValueEx("ke005B", false))
        {
            // A selected item other than item012 or item013 fails both tests below, and the method
            // returns false with no message.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null)
            {
                if (currentSelectedItem.keyId.Equals("item012"))
                {
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        isSucceeded = true;
                        PlaySoundEffect("se_key1");

                        string message = string.Empty;

                        // 「赤色の下敷き」を貼りつけた
                        message = ("「赤色の下敷き」を貼りつけた");

                        CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                        OpenPopupArea();

                        saveData.gameBoolDatas.AddOrReplace("ke005A", true);

                        // Alpha 1 makes the item012 overlay fully visible. Clearing ke005A later
                        // sets this alpha back to 0.
                        thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
                else if (currentSelectedItem.keyId.Equals("item013"))
                {
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        isSucceeded = true;
                        PlaySoundEffect("se_key1");

                        string message = string.Empty;

                        // 「緑色の下敷き」を貼りつけた
                        message = ("「緑色の下敷き」を貼りつけた");

                        CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                        OpenPopupArea();

                        saveData.gameBoolDatas.AddOrReplace("ke005B", true);

                        thisEventItem.eventLinkedObject2.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }                
            }
        } else if (saveData.gameBoolDatas.TryGetValueEx("ke005A", false)) {
            // Reached when ke005A is set. The flag is cleared and the overlay hidden only if
            // AddKeyItem succeeds, so a failed add leaves the slot filled. No CreatePopupItem call
            // is made before OpenPopupArea in this branch.
            if (AddKeyItem("item012"))
            {
                OpenPopupArea();

                isSucceeded = true;

                // The key is kept with a value of false rather than removed. TryGetValueEx with a
                // default of false treats both cases the same, which reopens the placement branch.
                saveData.gameBoolDatas.AddOrReplace("ke005A", false);
                thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }            
        } else if (saveData.gameBoolDatas.TryGetValueEx("ke005B", false)) {
            // The same retrieval for item013, run only when ke005A is false and ke005B is true.
            if (AddKeyItem("item013"))
            {
                OpenPopupArea();

                isSucceeded = true;

                saveData.gameBoolDatas.AddOrReplace("ke005B", false);
                thisEventItem.eventLinkedObject2.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// The same one-item slot as CallKeyEvent005, with its own flags ke006A and ke006B. Its state
    /// is stored apart from the 005 slot, so filling or emptying one does not affect the other.
    /// </summary>
    bool CallKeyEvent006(EventItem thisEventItem)
    {
        bool isSucceeded = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke006A", false) && !saveData.gameBoolDatas.TryGetValueEx("ke006B", false))
        {
            // As in 005, any other selected item falls through and the method returns false
            // silently.
            if (currentSelectedItem != null && currentSelectedItem.keyId != null)
            {
                if (currentSelectedItem.keyId.Equals("item012"))
                {
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        isSucceeded = true;
                        PlaySoundEffect("se_key1");

                        string message = string.Empty;

                        // 「赤色の下敷き」を貼りつけた
                        message = ("「赤色の下敷き」を貼りつけた");

                        CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                        OpenPopupArea();

                        saveData.gameBoolDatas.AddOrReplace("ke006A", true);

                        thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
                else if (currentSelectedItem.keyId.Equals("item013"))
                {
                    if (RemoveKeyItem(currentSelectedItem.keyId))
                    {
                        isSucceeded = true;
                        PlaySoundEffect("se_key1");

                        string message = string.Empty;

                        // 「緑色の下敷き」を貼りつけた
                        message = ("「緑色の下敷き」を貼りつけた");

                        CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                        OpenPopupArea();

                        saveData.gameBoolDatas.AddOrReplace("ke006B", true);

                        thisEventItem.eventLinkedObject2.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
            }
        }
        else if (saveData.gameBoolDatas.TryGetValueEx("ke006A", false))
        {
            // Returns item012 and, only if AddKeyItem succeeds, clears ke006A and hides
            // eventLinkedObject1.
            if (AddKeyItem("item012"))
            {
                OpenPopupArea();

                isSucceeded = true;

                saveData.gameBoolDatas.AddOrReplace("ke006A", false);
                thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
        else if (saveData.gameBoolDatas.TryGetValueEx("ke006B", false))
        {
            // Returns item013 and, only if AddKeyItem succeeds, clears ke006B and hides
            // eventLinkedObject2.
            if (AddKeyItem("item013"))
            {
                OpenPopupArea();

                isSucceeded = true;

                saveData.gameBoolDatas.AddOrReplace("ke006B", false);
                thisEventItem.eventLinkedObject2.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Places item010 on object027 once and consumes it. After success, it hides eventLinkedObject1
    /// and refreshes the current room.
    /// </summary>
    bool CallKeyEvent007(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        // Uses the same trimming of the sprite name as CallKeyEvent003, so an empty name throws
        // there too.
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke007", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item010") &&
            objectItem.objectId.Equals("object027"))
        {
            if (RemoveKeyItem(currentSelectedItem.keyId))
            {
                isSucceeded = true;
                PlaySoundEffect("se_key1");

                string message = string.Empty;

                // 電球を取り付けた！
                message = ("電球を取り付けた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke007", true);
            }
        }

        if (isSucceeded)
        {
            thisEventItem.eventLinkedObject1.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

            // Passes the child of CurrentParentRoom that has the room's own name; Transform.Find
            // returns null if there is no such direct child. The refresh runs after ke007 is
            // stored, so it sees the new flag.
            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
        }

        return isSucceeded;
    }

    /// <summary>
    /// Same pattern as CallKeyEvent004, with item016 and the flag ke008.
    /// </summary>
    bool CallKeyEvent008()
    {
        bool isSucceeded = false;

        if (!saveData.gameBoolDatas.TryGetValueEx("ke008", false))
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item016"))
            {
                isSucceeded = RemoveKeyItem(currentSelectedItem.keyId);
            }

            if (isSucceeded)
            {
                PlaySoundEffect("se_key1");

                saveData.gameBoolDatas.AddOrReplace("ke008", true);

                string message = string.Empty;

                // 収納のカギを開けた
                message = ("収納のカギを開けた");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// One of four events with identical logic, each guarded by its own flag, ke009A to ke009D.
    /// Using item017 on object037 deactivates the clicked object without removing item017. Any
    /// other click on an object that is still in place shows that object's description.
    /// </summary>
    bool CallKeyEvent009A(Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        // If the lookup gives null, the method returns false before reaching the description
        // branch, which reads objectItem.
        if (!saveData.gameBoolDatas.TryGetValueEx("ke009A", false) && objectItem != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item017") && objectItem.objectId.Equals("object037"))
            {
                isSucceeded = true;
                PlaySoundEffect("se_screw");

                string message = string.Empty;

                // 釘を抜いた！
                message = ("釘を抜いた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                // The clicked object is deactivated at once, and the per-object flag written below
                // records that it was taken.
                objectTransform.gameObject.SetActive(false);
            }

            if (isSucceeded)
            {
                saveData.gameBoolDatas.AddOrReplace("ke009A", true);

                // The per-object key joins with spaces the name of the object's great-grandparent,
                // the parent's name, the object's own name and objectId, for example "Room1 Wall
                // Nail2 object037". A hierarchy less than three levels deep would make a parent
                // null and throw here.
                if (!saveData.gameBoolDatas.TryGetValueEx((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), false))
                {
                    saveData.gameBoolDatas.AddOrReplace((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), true);
                }

                // ke009 is set by whichever of the four events finishes last, in any order. For
                // example, with A, B and D done, completing C makes all four true and stores
                // ke009.
                if (saveData.gameBoolDatas.TryGetValueEx("ke009A", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009B", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009C", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009D", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke009", true);
                }
            }
            else
            {
                // Runs when the flag is unset but the selected item or the object did not match. A
                // null or empty objectDescriptionJP shows no popup, and the method still returns
                // false.
                string objectDescriptionMessage = string.Empty;

                if (objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    objectDescriptionMessage = objectItem.objectDescriptionJP;
                }

                if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
                {
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                    OpenPopupArea();
                }
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Same as CallKeyEvent009A, except that it checks and sets ke009B.
    /// </summary>
    bool CallKeyEvent009B(Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke009B", false) && objectItem != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item017") && objectItem.objectId.Equals("object037"))
            {
                isSucceeded = true;
                PlaySoundEffect("se_screw");

                string message = string.Empty;

                // 釘を抜いた！
                message = ("釘を抜いた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                objectTransform.gameObject.SetActive(false);
            }

            if (isSucceeded)
            {
                // Storing ke009B before the four-flag test below lets this call complete ke009
                // when A, C and D are already set.
                saveData.gameBoolDatas.AddOrReplace("ke009B", true);

                if (!saveData.gameBoolDatas.TryGetValueEx((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), false))
                {
                    saveData.gameBoolDatas.AddOrReplace((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), true);
                }

                if (saveData.gameBoolDatas.TryGetValueEx("ke009A", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009B", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009C", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009D", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke009", true);
                }
            }
            else
            {
                string objectDescriptionMessage = string.Empty;

                if (objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    objectDescriptionMessage = objectItem.objectDescriptionJP;
                }

                if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
                {
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                    OpenPopupArea();
                }
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Same as CallKeyEvent009A, except that it checks and sets ke009C.
    /// </summary>
    bool CallKeyEvent009C(Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke009C", false) && objectItem != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item017") && objectItem.objectId.Equals("object037"))
            {
                isSucceeded = true;
                PlaySoundEffect("se_screw");

                string message = string.Empty;

                // 釘を抜いた！
                message = ("釘を抜いた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                objectTransform.gameObject.SetActive(false);
            }

            if (isSucceeded)
            {
                // Storing ke009C before the four-flag test below lets this call complete ke009
                // when the other three are already set.
                saveData.gameBoolDatas.AddOrReplace("ke009C", true);

                if (!saveData.gameBoolDatas.TryGetValueEx((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), false))
                {
                    saveData.gameBoolDatas.AddOrReplace((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), true);
                }

                if (saveData.gameBoolDatas.TryGetValueEx("ke009A", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009B", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009C", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009D", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke009", true);
                }
            }
            else
            {
                string objectDescriptionMessage = string.Empty;

                if (objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    objectDescriptionMessage = objectItem.objectDescriptionJP;
                }

                if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
                {
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                    OpenPopupArea();
                }
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Same as CallKeyEvent009A, except that it checks and sets ke009D.
    /// </summary>
    bool CallKeyEvent009D(Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke009D", false) && objectItem != null)
        {
            if (currentSelectedItem != null && currentSelectedItem.keyId != null &&
                currentSelectedItem.keyId.Equals("item017") && objectItem.objectId.Equals("object037"))
            {
                isSucceeded = true;
                PlaySoundEffect("se_screw");

                string message = string.Empty;

                // 釘を抜いた！
                message = ("釘を抜いた！");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                objectTransform.gameObject.SetActive(false);
            }

            if (isSucceeded)
            {
                // Storing ke009D before the four-flag test below lets this call complete ke009
                // when the other three are already set.
                saveData.gameBoolDatas.AddOrReplace("ke009D", true);

                if (!saveData.gameBoolDatas.TryGetValueEx((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), false))
                {
                    saveData.gameBoolDatas.AddOrReplace((objectTransform.parent.parent.parent.name + " " + objectTransform.parent.name + " " + objectTransform.gameObject.name + " " + objectItem.objectId), true);
                }

                if (saveData.gameBoolDatas.TryGetValueEx("ke009A", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009B", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009C", false) &&
                    saveData.gameBoolDatas.TryGetValueEx("ke009D", false))
                {
                    saveData.gameBoolDatas.AddOrReplace("ke009", true);
                }
            }
            else
            {
                string objectDescriptionMessage = string.Empty;

                if (objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
                {
                    objectDescriptionMessage = objectItem.objectDescriptionJP;
                }

                if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
                {
                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                    OpenPopupArea();
                }
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Uses item020 on object043 once, without consuming it right away. On success it fades
    /// eventLinkedObject1 and refreshes the room. Any other click shows the object's description
    /// when there is one.
    /// </summary>
    bool CallKeyEvent010(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke010", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item020") &&
            objectItem.objectId.Equals("object043"))
        {
            isSucceeded = true;
            PlaySoundEffect("se_brush");

            string message = string.Empty;

            // 土を掘り起こした！
            message = ("土を掘り起こした！");

            CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
            OpenPopupArea();

            saveData.gameBoolDatas.AddOrReplace("ke010", true);
        }

        if (isSucceeded)
        {
            // ke010 was just stored, so item020 is removed exactly when ke011 and ke019 were
            // already true. For example, after ke011 and ke019, this dig is the last use and takes
            // the item.
            if (saveData.gameBoolDatas.TryGetValueEx("ke010", false) &&
                saveData.gameBoolDatas.TryGetValueEx("ke011", false) &&
                saveData.gameBoolDatas.TryGetValueEx("ke019", false))
            {
                // currentSelectedItem is non-null here, because success required it. The result of
                // RemoveKeyItem is ignored, so the method reports true either way.
                RemoveKeyItem(currentSelectedItem.keyId);
            }

            // The linked object needs an EventFader component. The room refresh follows so that it
            // sees the stored flag.
            thisEventItem.eventLinkedObject1.transform.GetComponent<EventFader>().FadeOut();
            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
        }
        else
        {
            // Also reached when ke010 is already set, so clicking the dug object again shows its
            // description. The objectItem null check is needed because this path can be reached
            // with no match.
            string objectDescriptionMessage = string.Empty;

            if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
            {
                objectDescriptionMessage = objectItem.objectDescriptionJP;
            }

            if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
            {
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                OpenPopupArea();
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Mirrors CallKeyEvent010 for object044 and the flag ke011, with the same three-flag test for
    /// removing item020.
    /// </summary>
    bool CallKeyEvent011(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<Image>().sprite.name.Substring(0, objectTransform.GetComponent<Image>().sprite.name.Length - 1));

        if (!saveData.gameBoolDatas.TryGetValueEx("ke011", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item020") &&
            objectItem.objectId.Equals("object044"))
        {
            isSucceeded = true;
            PlaySoundEffect("se_brush");

            string message = string.Empty;

            // さらに土を掘り起こした！
            message = ("さらに土を掘り起こした！");

            CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
            OpenPopupArea();

            saveData.gameBoolDatas.AddOrReplace("ke011", true);
        }

        if (isSucceeded)
        {
            // ke011 was just stored, so removal here depends on ke010 and ke019 already being set.
            if (saveData.gameBoolDatas.TryGetValueEx("ke010", false) &&
                saveData.gameBoolDatas.TryGetValueEx("ke011", false) &&
                saveData.gameBoolDatas.TryGetValueEx("ke019", false))
            {
                RemoveKeyItem(currentSelectedItem.keyId);
            }

            thisEventItem.eventLinkedObject1.transform.GetComponent<EventFader>().FadeOut();
            RefreshItemAndObjectInRoom(RoomManager.Instance.CurrentParentRoom.transform.Find(RoomManager.Instance.CurrentParentRoom.name));
        }
        else
        {
            // Shows the object's description on any failed or repeated click, guarding against a
            // null objectItem.
            string objectDescriptionMessage = string.Empty;

            if (objectItem != null && objectItem.objectDescriptionJP != null && !objectItem.objectDescriptionJP.Equals(string.Empty))
            {
                objectDescriptionMessage = objectItem.objectDescriptionJP;
            }

            if (objectDescriptionMessage != null && !objectDescriptionMessage.Equals(string.Empty))
            {
                CreatePopupItem(true, PopupType.POPUP_MESSAGE, objectDescriptionMessage);
                OpenPopupArea();
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Places item019 on object049 once, consuming it, and then makes eventLinkedObject1's
    /// SpriteRenderer fully opaque.
    /// </summary>
    bool CallKeyEvent012(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        // Unlike the Image-based events, this one uses the whole SpriteRenderer sprite name as the
        // object id, with no character trimmed.
        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke012", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item019") &&
            objectItem.objectId.Equals("object049"))
        {
            if (RemoveKeyItem(currentSelectedItem.keyId))
            {
                isSucceeded = true;
                PlaySoundEffect("se_key1");

                string message = string.Empty;

                // ろうそくを立てた
                message = ("ろうそくを立てた");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke012", true);
            }
        }

        if (isSucceeded)
        {
            // Alpha 1 reveals the linked sprite. It is set only after the flag and the message
            // above.
            thisEventItem.eventLinkedObject1.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }

        return isSucceeded;
    }

    /// <summary>
    /// Same as CallKeyEvent012, with its own flag ke013. Each of the two events for object049
    /// consumes its own item019.
    /// </summary>
    bool CallKeyEvent013(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke013", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item019") &&
            objectItem.objectId.Equals("object049"))
        {
            if (RemoveKeyItem(currentSelectedItem.keyId))
            {
                isSucceeded = true;
                PlaySoundEffect("se_key1");

                string message = string.Empty;

                // ろうそくを立てた
                message = ("ろうそくを立てた");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke013", true);
            }
        }

        if (isSucceeded)
        {
            thisEventItem.eventLinkedObject1.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }

        return isSucceeded;
    }

    /// <summary>
    /// Uses item023 on object050 once. The item is kept unless ke015 is also set, and
    /// eventLinkedObject1's sprite is then made opaque.
    /// </summary>
    bool CallKeyEvent014(EventItem thisEventItem, Transform objectTransform)
    {
        bool isSucceeded = false;

        SaveGameFree.ObjectItem objectItem = ObjectItems.GetObjectItemFromId(objectTransform.GetComponent<SpriteRenderer>().sprite.name);

        if (!saveData.gameBoolDatas.TryGetValueEx("ke014", false) &&
            objectItem != null &&
            currentSelectedItem != null && currentSelectedItem.keyId != null &&
            currentSelectedItem.keyId.Equals("item023") &&
            objectItem.objectId.Equals("object050"))
        {
                isSucceeded = true;
                PlaySoundEffect("se_fire");

                string message = string.Empty;

                // When ke015 is already set, an extra message is created and opened before the
                // usual one. Two popups are then queued, in this order.
                if (saveData.gameBoolDatas.TryGetValueEx("ke015", false))
                {
                    message = ("庭の方から音がした");

                    CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                    OpenPopupArea();
                }

                // ろうそくに火を点けた
                message = ("ろうそくに火を点けた");

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message);
                OpenPopupArea();

                saveData.gameBoolDatas.AddOrReplace("ke014", true);
        }

        if (isSucceeded)
        {
            thisEventItem.eventLinkedObject1.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            // ke014 was just set, so item023 is removed only when ke015 is true. Otherwise it
            // stays in the inventory.
            if (saveData.gameBoolDatas.TryGetValueEx("ke014", false) &&
                saveData.gameBoolDatas.TryGetValueEx("ke015",false))
            {
                RemoveKeyItem(currentSelectedItem.keyId);
            }
        }

        return isSucceeded;
    }
}
