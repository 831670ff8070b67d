using UnityEngine;

/// <summary>
/// シーンをまたいで残すオブジェクトを登録する（シングルトンの Awake から呼ばれる）.
/// </summary>
public static class DontDestroyObjectManager
{
	public static void DontDestroyOnLoad(GameObject obj)
	{
		Object.DontDestroyOnLoad(obj);
	}
}
