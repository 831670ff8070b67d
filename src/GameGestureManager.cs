/*
 * Routes screen gestures to GameManager. The component registers itself with the
 * InputGestureManager singleton on Awake and unregisters on destroy, accepts every gesture, and
 * forwards down, up, drag and flick events unchanged.
 */
using UnityEngine;

/// <summary>
/// ゲーム画面入力管理クラス.
/// </summary>
public class GameGestureManager : InputGestureManager, InputGesture
{
    /// <summary>
    /// ジェスチャー処理を有効にする.
    /// </summary>
    public void EnableGesture()
    {
        SingletonMonoBehaviour<InputGestureManager>.Instance.RegisterGesture(this);
    }

    /// <summary>
    /// ジェスチャー処理を無効にする.
    /// </summary>
    public void DisableGesture()
    {
        SingletonMonoBehaviour<InputGestureManager>.Instance.UnregisterGesture(this);
    }

    new private void Awake()
    {
        // The base Awake runs before registering, since this Awake hides it with new rather than
        // overriding it.
        base.Awake();
        EnableGesture();
    }

	public void OnDestroy ()
	{
		DisableGesture ();
	}

    #region InputGestureインターフェイスのプロパティ／メソッド

    // 2Dの画面に対象レイヤーが配置されている場合、awakeで順位を変更できなかった為最低順位の画面に変更
    public int Order
    {
        get { return 0; }
    }

    // ジェスチャー判定を行うかを返す
    public bool IsGestureProcess(GestureInfo info)
    {
        // Because every gesture is accepted, any input that reaches this handler is passed on to
        // GameManager.
        return true;
    }

    // ゲージャータップをした時に呼ばれる
    public void OnGestureDown(GestureInfo info)
    {
        GameManager.Instance.OnGestureDown(info);
    }

    // ゲスチャータップをやめた時に呼ばれる
    public void OnGestureUp(GestureInfo info)
    {
        GameManager.Instance.OnGestureUp(info);
    }

    // ジェスチャータップをしながらドラッグした時に呼ばれる
    public void OnGestureDrag(GestureInfo info)
    {
        GameManager.Instance.OnGestureDrag(info);
    }

    // フリックした時に呼ばれる
    public void OnGestureFlick(GestureInfo info)
    {
        GameManager.Instance.OnGestureFlick(info);
    }

    #endregion
}
