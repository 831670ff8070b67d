/*
 * A serializable snapshot of room navigation: the current parent and sub-room names, plus the room
 * records before and after the last move.
 */
using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class RoomManagerItem {
		public string rmCurrentParentRoomName;		//現在の親ルーム
		public string rmCurrentSubRoomRectName;		//現在のサブルーム
		public RoomItem rmLastRoomItem;				//移動する直前のルーム情報
		public RoomItem rmCurrentRoomItem;			//移動した直後のルーム情報
	}
}
