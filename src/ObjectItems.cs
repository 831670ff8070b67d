/*
 * Loads the object table from the objects text resource, one ObjectItem per tab-separated row of
 * id, description and related id, and looks entries up by index or id. InitProcess must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

public static class ObjectItems
{
	public static List<ObjectItem>	objectItems;
	
	static string[] itemsDataArray;
	
	public static void InitProcess()
	{
		objectItems = new List<ObjectItem>();
		
		LoadObjectItemsData();
	}
	
	static void LoadObjectItemsData()
	{
		objectItems.Clear ();
		
		var textAsset = Resources.Load("Text/objects") as TextAsset;
		string[] itemsDatas = textAsset.text.Split(char.Parse("\n"));
		
		// The piece after the last newline is skipped, so each row must end with a newline.
		for(int i = 0; i < itemsDatas.Length - 1; i++) 
		{
			ObjectItem objectItem = new ObjectItem();
			itemsDataArray = itemsDatas[i].Split(char.Parse("\t"));
			
			objectItem.objectId = itemsDataArray[0];
			objectItem.objectDescriptionJP = itemsDataArray[1];
			objectItem.objectRelationalId = itemsDataArray[2];
			
			objectItems.Add(objectItem);
		}
	}
	
	public static ObjectItem GetObjectItemAtIndex(int index)
	{
		ObjectItem objectItem = null;
		// An index at or past Count gives null; for example, Count 3 with index 3 returns null.
		if( objectItems.Count > index ) {
			objectItem = objectItems[index];
		}

		return objectItem;
	}
	
	public static int GetObjectItemIndexFromId(string objectId)
	{
		int i = 0;
		bool isFind = false;
		for(i = 0; i < objectItems.Count; i++) 
		{
			ObjectItem tmpObjectItem = objectItems[i];
			if( tmpObjectItem.objectId.Equals(objectId) )
			{
				isFind = true;
				break;
			}
		}
		
		// A missing id returns 0, the same result as a match on the first row.
		if( isFind == false ) {
			i = 0;
		}
		
		return i;
	}
	
	public static ObjectItem GetObjectItemFromId(string objectId)
	{
		ObjectItem objectItem = null;
		for(int i = 0; i < objectItems.Count; i++) 
		{
			ObjectItem tmpObjectItem = objectItems[i];
			if( tmpObjectItem.objectId.Equals(objectId) )
			{
				objectItem = tmpObjectItem;
				break;
			}
		}
		
		return objectItem;
	}
}
