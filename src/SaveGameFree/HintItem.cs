/*
 * A serializable hint record with ID, title, description and answer texts, plus flags for whether
 * the hint and the answer are unlocked.
 */
using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class HintItem {
		public string hintId;						//ヒントID プレイヤーが扉にインタラクトした時に、該当ヒントを特定する
		public string hintTitleJP;					//ヒントのタイトル
		public string hintDescriptionJP;			//ヒントの詳細
		public string hintAnswerDescriptionJP;		//ヒントの回答
		public bool unlockHint;						//アプリ起動後に、ヒントが見れるようになったかどうか
		public bool unlockAnswer;					//アプリ起動後に、回答が見れるようになったかどうか
	}
}
