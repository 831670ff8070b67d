/*
 * The serializable root of a save: a saved flag, held items, room state, gimmick flags and
 * counters, and hint states.
 */
using System;
using System.Collections.Generic;

namespace SaveGameFree {
	[Serializable]
	public class SaveData {
		public bool saved;

		//Item関係
		public List<KeyItem> itemDatas = new List<KeyItem>();

		//Room関係
		public RoomManagerItem roomManagerItem = new RoomManagerItem();

		//Gimmick関係
		public Dictionary<string, bool> gameBoolDatas = new Dictionary<string, bool>();		//ブール検定にかかわる保存用の変数たち
		public Dictionary<string, int> gameIntDatas = new Dictionary<string, int>();		//条件分岐にかかわる保存用の変数たち

		/// <summary>
		/// Unity's JsonUtility skips Dictionary fields, so under the JSON format only these string
		/// fields can carry the contents of the two gimmick dictionaries.
		/// </summary>
		public string serizlizedGameBoolDatas = string.Empty;	//ブール検定にかかわる保存用の変数たち（直列化するシリアライズ用）
		public string serizlizedGameIntDatas = string.Empty;	//条件分岐にかかわる保存用の変数たち（直列化するシリアライズ用）

		//Hint関係
		public List<HintItem> hintDatas = new List<HintItem>();
	}
}
