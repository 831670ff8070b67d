/*
 * Parses the tab-separated Resources asset Text/rooms into a shared static list of RoomItem rows
 * and answers lookups by position or room id. InitProcess creates the list, so it must run before
 * either lookup; calling it again rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

public static class RoomItems {
	public static List<RoomItem> roomItems;
	
	private static string[] itemsDataArray;

	public static void InitProcess() {
		roomItems = new List<RoomItem> ();
		LoadRoomItemsData();
	}

	private static void LoadRoomItemsData() {
		roomItems.Clear ();
		TextAsset csvFile = Resources.Load("Text/rooms") as TextAsset;
		string[] itemsDataLines = csvFile.text.Split(char.Parse("\n"));

		// The last newline-split segment is skipped, so a trailing newline adds no empty row.
		for(var i=  0; i < itemsDataLines.Length - 1; i++) {
			RoomItem roomItem = new RoomItem();
			itemsDataArray = itemsDataLines[i].Split(char.Parse("\t"));
			roomItem.roomId = itemsDataArray[0];
			roomItem.leftRoomId = itemsDataArray[1];
			roomItem.backRoomId = itemsDataArray[2];
			roomItem.rightRoomId = itemsDataArray[3];
			if(itemsDataArray[4] != null && itemsDataArray[4].Equals("Y")) {
				roomItem.subRoomFlag = true;
			} else {
				roomItem.subRoomFlag = false;
			}
			roomItem.roomNameJP = itemsDataArray[5];
			roomItems.Add(roomItem);
		}
	}

	public static RoomItem GetRoomItemAtIndex(int index) {
		RoomItem currentRoomItem = null;
		// An index at or past the end returns null.
		if(roomItems.Count > index) {
			currentRoomItem = roomItems[index];
		}
		return currentRoomItem;
	}

	public static int GetRoomItemIndexFromId(string roomId) {
		var index = 0;
		bool isDataExisted = false;
		for (; index < roomItems.Count; index++) {
			RoomItem roomItem = roomItems[index];
			if(roomItem.roomId.Equals(roomId)) {
				isDataExisted = true;
				break;
			}
		}
		// An unknown id falls back to row 0, which callers cannot tell apart from a first-row
		// match.
		if(!isDataExisted) {
			index = 0;
		}
		return index;
	}
}
