/*
 * A serializable task record that links a task ID and its description to a related object ID.
 */
using System;
using UnityEngine;

namespace SaveGameFree {
	[Serializable]
	public class ObjectItem {
		public string objectId;						//やること詳細ID 
		public string objectDescriptionJP;			//やること詳細説明
		public string objectRelationalId;			//やることにまつわるオブジェクトID
	}
}
