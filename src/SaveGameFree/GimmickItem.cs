/*
 * A plain holder for a gimmick's ID, its description and its unlock message text.
 */
using UnityEngine;
using AppProperty;

namespace SaveGameFree {
	public class GimmickItem {
		public string gimmickId;						//ギミックID 
		public string gimmickDescriptionJP;				//ギミック説明
		public string gimmickUnlockMessageJP;			//ギミック解除メッセージ
	}
}
