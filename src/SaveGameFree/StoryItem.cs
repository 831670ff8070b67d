/*
 * A serializable story entry: an ID, its page number and its short text.
 */
using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class StoryItem {
		public string storyId;						//ストーリーID 
		public int storyPage;						//ストーリーページ
		public string storyDescriptionJP;			//ストーリーの短文詳細
	}
}
