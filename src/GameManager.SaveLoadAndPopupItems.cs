/*
 * Restores the game from a JSON save at startup and runs the inventory bar and the three
 * item/object popup dialogs. LoadProcess fills the item tables, hooks the Saver callbacks and
 * loads "SAVE_V1.0.0". It then rebuilds the bool and int dictionaries from their stored strings
 * and syncs saved items and hints with the tables. Finally it either rebuilds the saved parent
 * room and sub room or resets everything to room "bg_game01_01". SaveProcess and
 * SaveProcessAtFirst turn the dictionaries back into strings before writing under the same key.
 * Inventory touches, selection flags, lastSelectedItemIndex and the popup helpers share state, and
 * rooms and popup contents are instantiated from "Prefabs/" plus an id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Amazon;
using Amazon.SimpleNotificationService;
using SaveGameFree;

public partial class GameManager : SingletonMonoBehaviour<GameManager> {

	/// <summary>
	/// The item tables are filled first because RefreshItemInfo and the hint merge below copy text
	/// and recipes out of KeyItems.keyItems and HintItems.hintItems.
	/// </summary>
	private void LoadProcess() {

		StoryItems.InitProcess();
		KeyItems.InitProcess();
		RoomItems.InitProcess();
		SpareItems.InitProcess();
		GimmickItems.InitProcess();
		ObjectItems.InitProcess();
		HintItems.InitProcess();

		//Initialize saving data
		Saver.OnSaved += new SaveGameFree.Saver.SavedCallback(this.Saver_OnSaved);
		// Both handlers are attached before Initialize and Load, so they are already registered
		// when the load below runs.
		Saver.OnLoaded += new SaveGameFree.Saver.LoadedCallback(this.Saver_OnLoaded);
		Saver.Initialize(SaveGameFree.FormatType.JSON);

		//Load save data
		saveData = SaveGameFree.Saver.Load<SaveGameFree.SaveData>("SAVE_V1.0.0");
		// A null load result becomes an empty SaveData, so every later step can read saveData
		// without a null check.
		if (saveData == null) {
			saveData = new SaveGameFree.SaveData();
		}

		//Set this value when save only
		if (saveData.serizlizedGameBoolDatas != null && !saveData.serizlizedGameBoolDatas.Equals(string.Empty)) {
			// The dictionaries are kept on disk only as strings. The string is turned back into a
			// dictionary and then emptied, and the next save writes it again from the live
			// dictionary.
			saveData.gameBoolDatas = saveData.gameBoolDatas.LoadDict<string, bool>(saveData.serizlizedGameBoolDatas);
			saveData.serizlizedGameBoolDatas = string.Empty;
		}
		if (saveData.serizlizedGameIntDatas != null && !saveData.serizlizedGameIntDatas.Equals(string.Empty)) {
			saveData.gameIntDatas = saveData.gameIntDatas.LoadDict<string, int>(saveData.serizlizedGameIntDatas);
			saveData.serizlizedGameIntDatas = string.Empty;
		}

		//Refresh info data after load
		RefreshItemInfo();

		// AllInitProcess runs after saved items are synced with the tables and before any room is
		// built.
		if (DebugAllInit) {
			AllInitProcess();
		}

		// Restoring the saved room happens only when a parent room name was stored; otherwise the
		// fresh-start branch below may build the first room.
		if (saveData != null && saveData.roomManagerItem != null) {
			if (saveData.roomManagerItem.rmCurrentParentRoomName != null && !saveData.roomManagerItem.rmCurrentParentRoomName.Equals(string.Empty)) {
				GameObject room = null;
				GameObject subRoom = null;

				//check prefab object already in room
				foreach (Transform prefab in SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform) {
					Destroy(prefab.gameObject);
				}
				room = CreateRoom(saveData.roomManagerItem.rmCurrentParentRoomName);
				if (room != null) {
					// The sub room is looked up as a direct child of the new room by the saved
					// name. If it is not found, subRoom stays null and CurrentSubRoomRect keeps
					// its earlier value.
					if (room.transform.Find(saveData.roomManagerItem.rmCurrentSubRoomRectName) != null) {
						subRoom = room.transform.Find(saveData.roomManagerItem.rmCurrentSubRoomRectName).gameObject;
					}

					SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = room;
					// The room and any previous sub room are hidden while state is rebuilt; they
					// are shown again after the refresh below.
					SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(false);

					if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null) {
						SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.SetActive(false);
					}

					SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = room;
					if (subRoom != null) {
						SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect = subRoom;
					}

					// The saved room items replace the manager's, and the room title shows the
					// Japanese name of the restored room.
					SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem = saveData.roomManagerItem.rmLastRoomItem;
					SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem = saveData.roomManagerItem.rmCurrentRoomItem;
					RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP;
					RoomNameImage.gameObject.SetActive(true);

					// CreateRoom names each instance after its id, and the prefab holds a child of
					// that same name, so for "bg_game01_01" the child "bg_game01_01" is refreshed.
					RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));

					SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(true);

					// The sub room is refreshed and shown only when the current room item is
					// flagged as having one.
					if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.subRoomFlag && SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null) {
						RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.transform);
						SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.SetActive(true);
					}
				}
			}
		}
				
		// This is the fresh-start branch, taken when the save check fails or the saved current
		// room id is empty. It clears the old rooms and the last-room links, makes "bg_game01_01"
		// current, and clears the selection and popups.
		if (!CheckSaveDataExist() || saveData.roomManagerItem.rmCurrentRoomItem.roomId.Equals(string.Empty)) {
			foreach (Transform prefab in SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform) {
				Destroy(prefab.gameObject);
			}
			
			SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.roomId = string.Empty;
			SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.leftRoomId = string.Empty;
			SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.backRoomId = string.Empty;
			SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.rightRoomId = string.Empty;
			SingletonMonoBehaviour<RoomManager>.Instance.LastRoomItem.subRoomFlag = false;

			SingletonMonoBehaviour<RoomManager>.Instance.RefreshCurrentRoomItem("bg_game01_01");

			RoomNameText.text = SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomNameJP;
			RoomNameImage.gameObject.SetActive(true);

			// CreateRoom returns the room inactive; it is shown after LastParentRoom is set.
			SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom = CreateRoom("bg_game01_01");

			// This clears the frame on the last selected cell and resets lastSelectedItemIndex to
			// 0.
			CancelSelectedItemInList(lastSelectedItemIndex);
			selectedItemFlag = false;
			chainSelectedItemFlag = false;

			popupDialog1.SetActive(false);
			popupDialog2.SetActive(false);
			popupDialog3.SetActive(false);

			popupItems.Clear();
			actionItems.Clear();

			SingletonMonoBehaviour<RoomManager>.Instance.LastParentRoom = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom;
			SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.SetActive(true);

			RefreshItemAndObjectInRoom(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find(SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.name));

			// The saved hint list starts as a new list holding the table's hints.
			saveData.hintDatas = new List<HintItem>(HintItems.hintItems);

			// The hint dialog is sent back to its list view with scroll positions and unlock data
			// reset.
			RectTransform hintDialogScrollViews = HintDialog.transform.Find("Container/Items/ScrollViews") as RectTransform;
			SelectHintController selectHintController = hintDialogScrollViews.GetComponent<SelectHintController>();
			selectHintController.ButtonClickForBack();
			selectHintController.ResetScrollPositionForParentList();
			selectHintController.ResetScrollPositionForParentDetail();
			selectHintController.ResetUnlockDataForParentList();

			// With AutoSave on, the fresh state is written at once. SaveProcessAtFirst does not
			// set the saved flag.
			if (AutoSave) {
				SaveProcessAtFirst();
			}
		} else {
			// When a save is loaded, each table hint is matched to a saved hint by hintId, and the
			// match only takes the current description and answer text. For example, with table
			// hints h1 and h2 and a save holding h1, h1's texts are updated and h2 is appended.
			// Saved hints missing from the table stay as they are.
			for (int i = 0; i < HintItems.hintItems.Count; i++) {
				HintItem tmpHintItem = HintItems.hintItems[i];

				bool existFlag = false;
				for (int j = 0; j < saveData.hintDatas.Count; j++) {
					HintItem myHintItem = saveData.hintDatas[j];
					if (myHintItem.hintId.Equals(tmpHintItem.hintId)) {
						myHintItem.hintDescriptionJP = tmpHintItem.hintDescriptionJP;
						myHintItem.hintAnswerDescriptionJP = tmpHintItem.hintAnswerDescriptionJP;
						existFlag = true;
						break;
					}
				}
				if (!existFlag) {
					// A table hint that the save does not hold yet is appended.
					saveData.hintDatas.Add(tmpHintItem);
				}
			}
		}
		// Both branches end by redrawing the inventory and the move buttons.
		RefreshItemListDisplay(true, false, null);
		RefreshMoveButtons();
		if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect != null) {
			// When sub room "bg_game01_02a" is current, the touch point and object of Event1 are
			// shown with the object drawn opaque white. Event7 is then hidden if bool "ke022" is
			// set (false is passed as the default); otherwise its FlashController is restarted.
			if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentSubRoomRect.name.Equals("bg_game01_02a")) {
				Transform bgGame0102a = SingletonMonoBehaviour<RoomManager>.Instance.CurrentParentRoom.transform.Find("bg_game01_02a");
				if (bgGame0102a != null) {
					Transform eventArea = bgGame0102a.Find("EventArea");
					Transform event1 = eventArea.Find("Event1");
					Transform touchPoint = event1.Find("TouchPoint");
					touchPoint.gameObject.SetActive(true);
					Transform obj = event1.Find("Object");
					obj.gameObject.SetActive(true);
					obj.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);

					if (saveData.gameBoolDatas.TryGetValueEx("ke022", false)) {
						Transform event7 = eventArea.Find("Event7");
						event7.gameObject.SetActive(false);
					} else {
						Transform event7 = eventArea.Find("Event7");
						FlashController fctrl = event7.GetComponent<FlashController>();
						fctrl.Restart();
					}
				}
			}
		}
	}

	/// <summary>
	/// Each saved item takes its icon, name, description and recipe lists from the table entry with
	/// the same keyId, while its count stays as saved. Saved items whose id is not in the table are
	/// left unchanged.
	/// </summary>
	private void RefreshItemInfo() {
		for (int i = 0; i < saveData.itemDatas.Count; i++) {
			KeyItem myKeyItem = saveData.itemDatas[i];
			for (int j = 0; j < KeyItems.keyItems.Count; j++) {
				KeyItem tmpKeyItem = KeyItems.keyItems[j];
				if (myKeyItem.keyId.Equals(tmpKeyItem.keyId)) {
					myKeyItem.keyIconFileName = tmpKeyItem.keyIconFileName;
					myKeyItem.keyNameJP = tmpKeyItem.keyNameJP;
					myKeyItem.keyDescriptionJP = tmpKeyItem.keyDescriptionJP;
					myKeyItem.keySynthesisItemIdList = tmpKeyItem.keySynthesisItemIdList;
					myKeyItem.keyMaterialItemIdList = tmpKeyItem.keyMaterialItemIdList;
					break;
				}
			}
		}
	}

	/// <summary>
	/// This writes the save with both dictionaries flattened to strings but leaves the saved flag
	/// untouched.
	/// </summary>
	public void SaveProcessAtFirst() {
		if (saveData != null) {
			saveData.serizlizedGameBoolDatas = saveData.gameBoolDatas.SaveDict<string, bool>();
			saveData.serizlizedGameIntDatas = saveData.gameIntDatas.SaveDict<string, int>();
			SaveGameFree.Saver.Save(saveData, "SAVE_V1.0.0");
		}
	}

	/// <summary>
	/// When allInitProcess is true, flattening and the saved flag are skipped, and saveData is
	/// written with whatever strings it holds.
	/// </summary>
	public void SaveProcess(bool allInitProcess) {
		if (saveData != null) {
			if (!allInitProcess) {
				saveData.serizlizedGameBoolDatas = saveData.gameBoolDatas.SaveDict<string, bool>();
				saveData.serizlizedGameIntDatas = saveData.gameIntDatas.SaveDict<string, int>();
				if (!saveData.saved) {
					saveData.saved = true;
				}
			}
			SaveGameFree.Saver.Save(saveData, "SAVE_V1.0.0");
		}
	}

	//Remove item list at popup foreground
	private void RemovePopupItem1InForeground() {
		// Only the first POPUP1 entry is removed; the break also stops the loop after RemoveAt
		// shifts the indices.
		for (int i = 0; i < popupItems.Count; i++) {
			PopupItem popupItem = popupItems[i];
			if (popupItem.popupType == PopupType.POPUP1) {
				popupItems.RemoveAt(i);
				break;
			}
		}
	}

	//Touch item in inventory
	public void TouchItemInList(int index) {

		//check restrictTouchFlag flag
		if (restrictTouchFlag) {
			return;
		}

		//Check event when touch message dialog
		if (MessageArea != null && MessageArea.activeInHierarchy && popupDialog2 != null && !popupDialog2.activeInHierarchy && popupDialog1 != null && !popupDialog1.activeInHierarchy && popupDialog3 != null && !popupDialog3.activeInHierarchy) {

			// If only the message area is up and all three dialogs are hidden, a foreground action
			// popup blocks the touch. If instead every queued popup is a message, the queue is
			// cleared, the area closes and the touch goes on.
			if (GetItemTypeInForegroundPopup() == PopupType.POPUP_ACTION) {
				return;
			}

			//Check exist popup dialog in foreground
			bool nextProcessFlag = true;
			for (int i = 0; i < popupItems.Count; i++) {
				PopupItem popupItem = popupItems[i];
				if (popupItem.popupType != PopupType.POPUP_MESSAGE) {
					nextProcessFlag = false;
					break;
				}
			}
			if (nextProcessFlag) {
				popupItems.Clear();
				MessageArea.SetActive(false);
			}
		}
		// While an item is being acquired or dialog 3 is open, the touch is ignored, although a
		// message may already have been dismissed above.
		if (gettingItemFlag) {
			return;
		}

		if (popupDialog3 != null && popupDialog3.activeInHierarchy) {
			return;
		}

		//Check exist item in list
		if (saveData.itemDatas.Count > index) {
			// The content bar must have a child at every index below itemDatas.Count.
			Transform imgIcon = content.GetChild(index).Find("Image");
			Image img = imgIcon.GetComponent<Image>();

			// selectedItemIndex and, at the end, lastSelectedItemIndex are updated even when the
			// touched cell shows no icon.
			selectedItemIndex = index;

			//Get current item info
			KeyItem kItem = saveData.itemDatas[index];

			//Check exists icon image
			if (img != null && img.IsActive()) {

				//Frame off when select other item
				RectTransform rtFrame = content.GetChild(lastSelectedItemIndex).Find("Frame") as RectTransform;
				// The old frame is turned off before the new one is turned on, so tapping the same
				// cell leaves its frame on.
				rtFrame.gameObject.SetActive(false);


				//Frame on for selected icon
				rtFrame = content.GetChild(index).Find("Frame") as RectTransform;
				rtFrame.gameObject.SetActive(true);

				//Select new item procesing
				if (selectedItemFlag && selectedItemIndex == lastSelectedItemIndex) {
					// This runs on a repeat tap of the selected cell, and dialog 1 is reloaded
					// with that item. On the second tap, if the popup item matches
					// currentSelectedItem, the popup opens, chaining starts and "se_openitem"
					// plays. A third tap reaches the else branch, which refreshes dialog 1 if it
					// is open and clears the selection.
					ChangeItemInPopupDialog1(kItem.keyId);
					KeyItem currentItem = null;
					if (saveData.itemDatas.Count > selectedItemIndex) {
						currentItem = saveData.itemDatas[selectedItemIndex];
					}

					if (!chainSelectedItemFlag && currentItemInPopup != null && currentSelectedItem != null && currentItemInPopup.keyId.Equals(currentSelectedItem.keyId)) {
						RemovePopupItem1InForeground();
						PrepareOpenItemInPopupDialog1(currentItem, false, false);
						OpenPopupArea();
						chainSelectedItemFlag = true;
					} else {
						if (popupDialog1 != null && popupDialog1.activeInHierarchy) {
							RefreshForPopupContents(true);
						}
						//Recover last select status
						CancelSelectedItemInList(lastSelectedItemIndex);
						selectedItemFlag = false;
						chainSelectedItemFlag = false;
					}
				} else {
					//Set current item value
					if (saveData.itemDatas.Count > selectedItemIndex) {
						// A first tap, or a tap on a different cell, only records the item and
						// starts a new selection with "se_selectitem".
						currentSelectedItem = saveData.itemDatas[selectedItemIndex];
					}
					selectedItemFlag = true;
					chainSelectedItemFlag = false;
				}

				//Play select sound effect
				if (chainSelectedItemFlag) {
					PlaySoundEffect("se_openitem");
				} else {
					PlaySoundEffect("se_selectitem");
				}
			}

			//Backup last selected item index
			lastSelectedItemIndex = index;
		}
	}

	//Cancel select status for item in list
	private void CancelSelectedItemInList(int index) {
		// This turns off the frame of the given cell and clears every selection field, resetting
		// lastSelectedItemIndex to 0.
		RectTransform rtFrame = content.GetChild(index).Find("Frame") as RectTransform;
		if (rtFrame != null && rtFrame.gameObject.activeInHierarchy) {
			rtFrame.gameObject.SetActive(false);
		}
		currentSelectedItem = null;
		selectedItemFlag = false;
		chainSelectedItemFlag = false;
		lastSelectedItemIndex = 0;
	}

	//Change status of item in popup dialog 1
	private bool ChangeStateOfItemInPopupDialog1(EventItem receivedEventItem) {

		// The requirement fails only when an item is selected and its keyId differs; with no
		// selection or an empty requirement it passes. The last child under Container/Items then
		// has every active child hidden and the child named eventIdSuffix shown. The method
		// returns true only if that child exists, and a requirement of "item010" also plays
		// "se_hook".
		bool result = false;
		bool itemExistFlag = true;
		if (!receivedEventItem.eventRequirementId.Equals(string.Empty)) {
			if (currentSelectedItem != null && !currentSelectedItem.keyId.Equals(receivedEventItem.eventRequirementId)) {
				itemExistFlag = false;
			}
		}

		if (itemExistFlag) {
			RectTransform item = popupDialog1.transform.Find("Container/Items") as RectTransform;
			if (item != null) {
				if (item.childCount > 0) {
					Transform child = item.GetChild(item.childCount - 1);

					//Set all action state to unactive for icon
					foreach (Transform action in child) {
						if (action.gameObject.activeInHierarchy) {
							action.gameObject.SetActive(false);
						}
					}

					//Set target action to active for icon
					if (child.Find(receivedEventItem.eventIdSuffix) != null) {
						child.Find(receivedEventItem.eventIdSuffix).gameObject.SetActive(true);
						if (receivedEventItem.eventRequirementId.Equals("item010")) {
							PlaySoundEffect("se_hook");
						}
						result = true;
					}
				}
			}
		}
		return result;
	}

	//Change status of object in popup dialog 2
	private bool ChangeStateOfObjectInPopupDialog2(string receivedRequirementId, string receivedEventIdSuffix) {

		// This uses the same requirement rule as dialog 1, applied to the EventArea of the last
		// child under Container/Spares; it returns true only when the named child was found and
		// shown.
		bool result = false;
		bool itemExistFlag = true;
		if (!receivedRequirementId.Equals(string.Empty)) {
			if (currentSelectedItem != null && !currentSelectedItem.keyId.Equals(receivedRequirementId)) {
				itemExistFlag = false;
			}
		}
		if (itemExistFlag) {
			RectTransform spares = popupDialog2.transform.Find("Container/Spares") as RectTransform;
			Transform child = spares.GetChild(spares.childCount - 1);
			RectTransform eventArea = child.Find("EventArea") as RectTransform;

			if (eventArea != null) {
				if (eventArea.childCount > 0) {
					//Set all action state to unactive for icon
					foreach (Transform action in eventArea) {
						if (action.gameObject.activeInHierarchy) {
							action.gameObject.SetActive(false);
						}
					}

					//Set target action to active for icon
					if (eventArea.Find(receivedEventIdSuffix) != null) {
						eventArea.Find(receivedEventIdSuffix).gameObject.SetActive(true);
						result = true;
					}
				}
			}

		}
		return result;
	}

	//Create room prefab
	private GameObject CreateRoom(string roomId) {

		// Returns null when no prefab "Prefabs/" + roomId exists. The instance is named roomId so
		// later Find calls by name work, and it is parented under BaseRoom without keeping its
		// world position. It is left inactive, and each direct child must hold a "Canvas" child,
		// which is given mainCamera.
		GameObject result = null;
		GameObject wkGBaseRoom = (GameObject)Resources.Load("Prefabs/" + roomId);
		if (wkGBaseRoom != null) {
			GameObject wkGRoom = Instantiate(wkGBaseRoom);
			wkGRoom.name = roomId;
			wkGRoom.transform.SetParent(SingletonMonoBehaviour<RoomManager>.Instance.BaseRoom.transform, false);
			wkGRoom.SetActive(false);
			foreach (Transform wkObjCanvas in wkGRoom.transform) {
				wkObjCanvas.Find("Canvas").GetComponent<Canvas>().worldCamera = mainCamera;
			}
			result = wkGRoom;
		}
		return result;
	}


	//Change image of item in popup dialog1
	private void ChangeItemInPopupDialog1(string imageName) {
		// Destroy takes effect at the end of the frame, and SetParent appends the new instance as
		// the last sibling; that is why the state helpers read GetChild(childCount - 1).
		// currentItemInPopup becomes the table entry whose keyId equals imageName, or null.
		if (popupDialog1 != null) {
			RectTransform addItem = popupDialog1.transform.Find("Container/Items") as RectTransform;
			foreach (Transform child in addItem) {
				Destroy(child.gameObject);
			}
			GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName );
			GameObject addItemInstance = Instantiate(prefab);
			addItemInstance.name = prefab.name;
			addItemInstance.transform.SetParent(addItem, false);
			currentItemInPopup = KeyItems.keyItems.Find(c => c.keyId.Equals(imageName));
		}
	}

	//Change image of item in popup dialog3
	private void ChangeItemInPopupDialog3(string imageName) {
		if (popupDialog3 != null) {
			RectTransform addItem = popupDialog3.transform.Find("Container/Gimmicks") as RectTransform;
			foreach (Transform child in addItem) {
				Destroy(child.gameObject);
			}
			GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName );
			GameObject addItemInstance = Instantiate(prefab);
			addItemInstance.name = prefab.name;
			addItemInstance.transform.SetParent(addItem, false);
		}
	}

	//Change image of item in popup dialog2
	private void ChangeItemInPopupDialog2(string imageName) {
		if (popupDialog2 != null) {
			RectTransform addItem = popupDialog2.transform.Find("Container/Spares") as RectTransform;
			foreach (Transform child in addItem) {
				Destroy(child.gameObject);
			}
			GameObject prefab = (GameObject)Resources.Load("Prefabs/" + imageName );
			GameObject addItemInstance = Instantiate(prefab);
			addItemInstance.name = prefab.name;
			addItemInstance.transform.SetParent(addItem, false);
			// The new popup object is refreshed like a room so its contents match the saved state.
			RefreshItemAndObjectInRoom(addItemInstance.transform);
		}
	}

	//Animation process for get new item in item list
	private void AnimationForGetNewItemInItemList(int index) {
		// The bar is treated as five visible cells, and firstIndex is the first visible cell from
		// the scroll offset. For example, with cells of 100 and spacing of 10 at x -220,
		// firstIndex is 2. A new item at index 8 scrolls the bar to -440, showing cells 4 to 8;
		// index 3 causes no scroll; index 1 scrolls to -110.
		Transform imgIcon = headerScrollContent.GetChild(index).Find("Image");
		Image img = imgIcon.GetComponent<Image>();
		GridLayoutGroup glg = headerScrollContent.transform.GetComponent<GridLayoutGroup>();
		float cellSizeX = glg.cellSize.x;
		float spaceX = glg.spacing.x;
		int firstIndex = (int)(Mathf.Abs(headerScrollContent.anchoredPosition.x) / (cellSizeX + spaceX));
		if (firstIndex < 0) {
			firstIndex = 0;
		}
		if ((firstIndex + 5) <= index) {
			firstIndex = index - 5 + 1;
			// The canvases are updated before the offset is written so the layout is current.
			Canvas.ForceUpdateCanvases();
			headerScrollContent.anchoredPosition = new Vector2(0 - (firstIndex * (cellSizeX + spaceX)), headerScrollContent.anchoredPosition.y);
			OnChangedScrollByGetItem(firstIndex);
		} else if (firstIndex <= index && (firstIndex + 5) > index) {
			OnChangedScrollByGetItem(firstIndex);
		} else {
			Canvas.ForceUpdateCanvases();
			headerScrollContent.anchoredPosition = new Vector2(0 - (index * (cellSizeX + spaceX)), headerScrollContent.anchoredPosition.y);
			OnChangedScrollByGetItem(index);
		}

		//Set position for animation and exec animation
		Vector3 itemPosition = new Vector3(img.transform.position.x, img.transform.position.y, img.transform.position.z);
		// The effect is placed at the icon's x and y with z forced to 10, and one particle is
		// emitted.
		itemPosition.z = 10;
		newItemEffect.transform.position = itemPosition;
		newItemEffect.Emit(1);
	}

	//Remove key item
	private bool RemoveKeyItem(string keyId) {
		// Takes one copy of the item, so a count of 3 becomes 2, and a count of 1 removes the
		// entry. On success the list is redrawn and the selection cleared. It returns false for a
		// null id, an item not held, or a count of 0.
		bool result = false;

		if (keyId != null) {
			KeyItem keyItem = saveData.itemDatas.Find(c => c.keyId.Equals(keyId));
			if (keyItem != null && keyItem.keyCount > 0) {
				if (keyItem.keyCount >= 2) {
					keyItem.keyCount--;
				} else {
					keyItem.keyCount = 0;
					saveData.itemDatas.Remove(keyItem);
				}
				RefreshItemListDisplay(true, false, null);
				CancelSelectedItemInList(lastSelectedItemIndex);
				result = true;
			}
		}
		return result;
	}

	//Checking and remove key item for popup dialog1
	private bool CheckAndChangeItemInPopupDialog1(string receivedRequiredItemId, string receivedItemId) {
		// Dialog 1 must be open with a known item. If a required id is given, the selected
		// inventory item must match it. One copy of the popup item is then removed ("item018" also
		// removes "item017"), receivedItemId is added, and a message built from the item's
		// Japanese name is queued. It returns true only if the add succeeded.
		bool result = false;
		if (popupDialog1 != null && popupDialog1.activeInHierarchy) {
			if (currentItemInPopup != null && currentItemInPopup.keyId != null && !currentItemInPopup.keyId.Equals(string.Empty)) {
				bool requiredItemIdNotNull = false;
				if( receivedRequiredItemId != null && !receivedRequiredItemId.Equals(string.Empty)) {
					requiredItemIdNotNull = true;
				}
				if (requiredItemIdNotNull) {
					// selectedItemIndex must be a valid index into itemDatas here.
					KeyItem modifiedItem = saveData.itemDatas[selectedItemIndex];
					if (modifiedItem.keyId.Equals(receivedRequiredItemId)) {


						string disassembleCurrentItemName = string.Empty;
						disassembleCurrentItemName = currentItemInPopup.keyNameJP + "からアイテムを取り出した";

						if (RemoveKeyItem(currentItemInPopup.keyId)) {
							if (currentItemInPopup.keyId.Equals("item018")) {
								RemoveKeyItem("item017");
							}
							RefreshForPopupContents(true);
							if (AddKeyItem(receivedItemId, false, false)) {
								CreatePopupItem(false, PopupType.POPUP_MESSAGE, disassembleCurrentItemName, false, false, null, null, null, null);
								OpenPopupArea();
								result = true;
							}
						}
					}
				} else {

					string disassembleCurrentItemName = string.Empty;
					disassembleCurrentItemName = currentItemInPopup.keyNameJP + "からアイテムを取り出した";

					if (RemoveKeyItem(currentItemInPopup.keyId)) {
						if (currentItemInPopup.keyId.Equals("item018")) {
							RemoveKeyItem("item017");
						}
						RefreshForPopupContents(true);
						if (AddKeyItem(receivedItemId, false, false)) {
							CreatePopupItem(false, PopupType.POPUP_MESSAGE, disassembleCurrentItemName, false, false, null, null, null, null);
							OpenPopupArea();
							result = true;
						}
					}
				}
			}
		}
		return result;
	}

	//Checking and disassemble item for popup dialog1
	private bool CheckAndDisassembleItemInPopupDialog1(string receivedItemId) {
		// The popup item must have materials. An empty receivedItemId passes; otherwise an active
		// selection must match it. A local copy ties the lambdas and the loop to the item seen on
		// entry.
		bool result = false;
		if (popupDialog1 != null && popupDialog1.activeInHierarchy) {
			if (currentItemInPopup != null && currentItemInPopup.keyMaterialItemIdList != null && currentItemInPopup.keyMaterialItemIdList.Count > 0) {
				SaveGameFree.KeyItem wkCurrentItemInPopup = currentItemInPopup;
				bool receivedItemIdChecked = false;
				KeyItem currentItem = saveData.itemDatas[selectedItemIndex];
				if (receivedItemId == null || receivedItemId.Equals(string.Empty)) {
					receivedItemIdChecked = true;
				} else if (selectedItemFlag && receivedItemId.Equals(currentItem.keyId)) {
					receivedItemIdChecked = true;
				}

				if (receivedItemIdChecked) {
					KeyItem modifiedItem = saveData.itemDatas.Find(c => c.keyId.Equals(wkCurrentItemInPopup.keyId));
					// The count is taken down as in RemoveKeyItem, but without redrawing the list.
					// Each material id is then added, so a list [a, b] makes two AddKeyItem calls,
					// and the result is true when at least one material exists.
					if (modifiedItem.keyCount > 0) {
						if (modifiedItem.keyCount >= 2) {
							modifiedItem.keyCount--;
						} else {
							modifiedItem.keyCount = 0;
							saveData.itemDatas.Remove(modifiedItem);
						}
						RemovePopupItem1InForeground();
						for (int i = 0; i < wkCurrentItemInPopup.keyMaterialItemIdList.Count; i++) {
							KeyItem toolsKeyItem = KeyItems.keyItems.Find(c => c.keyId.Equals(wkCurrentItemInPopup.keyMaterialItemIdList[i]));
							AddKeyItem(toolsKeyItem.keyId, true, false);
							result = true;
						}
						OpenPopupArea();
						CancelSelectedItemInList(lastSelectedItemIndex);
					}
				}
			}
		}
		return result;
	}
}
