/*
 * A serializable inventory item record: ID, icon file, name, description and held count, plus
 * lists of the item IDs it combines into and is made from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class KeyItem {
		public string keyId;					//キーID 
		public string keyIconFileName;			//キーアイコンファイル名
		public string keyNameJP;				//キー名称
		public string keyDescriptionJP;			//キー詳細説明
		public int keyCount;					//持っているキーの個数
		public List<string> keySynthesisItemIdList;	//合成可能なアイテムID
		public List<string> keyMaterialItemIdList;	//合成元になるアイテムID
	}
}
