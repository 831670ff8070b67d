using UnityEngine;
using System;

/// <summary>
/// シーン上の MonoBehaviour を継承したシングルトンパターンを簡単に適用するためのテンプレートクラス型
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// このクラスのインスタンス
	/// </summary>
	private static T instance;

	/// <summary>
	/// インスタンスへのアクセス用のプロパティ
	/// </summary>
	public static T Instance{
		// Lazy lookup: the first access finds the scene's T, and later accesses reuse the cached
		// reference. It returns null and logs when none is attached.
		get {
			// インスタンスが存在しない時にインスタンスを探す
			if (instance == null) {
				// T型のアタッチされているオブジェクトを取得する
				Type type = typeof(T);

				instance = (T)FindObjectOfType (type);
				if (instance == null) {
					Debug.LogError (type + " をアタッチしているGameObjectはありません");
				}
			}
			return instance;
		}
	}

	// 生成時の処理
	virtual public void Awake()
	{
		// 他のゲームオブジェクトにアタッチされているか調べる
		// アタッチされている場合は破棄する
		if( this != Instance )
		{
			// Removes only this duplicate component, not its GameObject, so the first found
			// instance stays the single one.
			Destroy( this );
			return;
		}
		DontDestroyObjectManager.DontDestroyOnLoad( gameObject );
	}
}
