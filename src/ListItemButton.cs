/*
 * Passes this button's list index to GameManager when it is clicked.
 */
using UnityEngine;

public class ListItemButton : MonoBehaviour
{
	public int itemIndex;

	public void OnClick()
	{
		SingletonMonoBehaviour<GameManager>.Instance.TouchItemInList(itemIndex);
	}
}
