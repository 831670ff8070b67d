/*
 * A serializable spare record that holds only an ID and a description.
 */
using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class SpareItem {
		public string spareId;						//予備ID 
		public string spareDescriptionJP;			//予備説明
	}
}
