using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class RoomItem {
		/// <summary>
		/// Nested in RoomManagerItem saves; renaming fields loses them in older files.
		/// </summary>
		public string roomId;				//部屋の ID
		public string leftRoomId;			//左矢印をクリックしたときの部屋ID
		public string backRoomId;			//下矢印をクリックしたときの部屋ID
		public string rightRoomId;			//右矢印をクリックしたときの部屋ID
		public bool subRoomFlag;			//サブ部屋かどうか
		public string roomNameJP;			//部屋の名称
	}
}
