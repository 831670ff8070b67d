/*
 * Loads the key item table from the items text resource into a static list, one KeyItem per
 * tab-separated row, and looks items up by id. InitProcess must run before GetKeyItemFromId,
 * because the list is only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

public static class KeyItems
{
	public static List<KeyItem>	keyItems;

	static string[] itemsDataArray;

	public static void InitProcess()
	{
		keyItems = new List<KeyItem>();

		LoadKeyItemsData();
	}

	static void LoadKeyItemsData()
	{
		keyItems.Clear ();

		var textAsset = Resources.Load("Text/items") as TextAsset;
		string[] itemsDatas = textAsset.text.Split(char.Parse("\n"));

		// The loop stops one short of the split length, so the piece after the last newline is
		// never parsed. Each row must end with a newline and hold at least seven tab fields.
		for(int i = 0; i < itemsDatas.Length - 1; i++) 
		{
			KeyItem keyItem = new KeyItem();
			itemsDataArray = itemsDatas[i].Split(char.Parse("\t"));

			keyItem.keyId = itemsDataArray[0];
			keyItem.keyIconFileName = itemsDataArray[1];
			keyItem.keyNameJP = itemsDataArray[2];
			keyItem.keyDescriptionJP = itemsDataArray[3];
			keyItem.keyCount = int.Parse(itemsDataArray[4]);
			// Comma lists split as they stand, so "a,b" becomes ["a","b"]; an empty column leaves
			// the list null.
			if( itemsDataArray[5] != null && itemsDataArray[5].Length > 0 )
			{
				string[] tmpSynthesisIdArray = itemsDataArray[5].Split(char.Parse(","));
				keyItem.keySynthesisItemIdList = new List<string>();
				for( int j = 0; j < tmpSynthesisIdArray.Length; j++ )
				{
					keyItem.keySynthesisItemIdList.Add(tmpSynthesisIdArray[j]);
				}
			}
			if( itemsDataArray[6] != null && itemsDataArray[6].Length > 0 )
			{
				string[] tmpMaterialIdArray = itemsDataArray[6].Split(char.Parse(","));
				keyItem.keyMaterialItemIdList = new List<string>();
				for( int j = 0; j < tmpMaterialIdArray.Length; j++ )
				{
					keyItem.keyMaterialItemIdList.Add(tmpMaterialIdArray[j]);
				}
			}
			
			keyItems.Add(keyItem);
		}
	}

	/// <summary>
	/// A linear scan returns the first item whose id matches, or null if none does.
	/// </summary>
	public static KeyItem GetKeyItemFromId(string keyId)
	{
		KeyItem keyItem = null;
		for(int i = 0; i < keyItems.Count; i++) 
		{
			KeyItem tmpKeyItem = keyItems[i];
			if( tmpKeyItem.keyId.Equals(keyId) )
			{
				keyItem = tmpKeyItem;
				break;
			}
		}
		
		return keyItem;
	}
}
