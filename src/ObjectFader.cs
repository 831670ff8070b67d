/*
 * Fades an Image or SpriteRenderer between transparent and opaque with iTween, and can scale,
 * rotate or move it while fading out. During a fade the parent is raised to the last sibling so it
 * draws on top, and its old index is restored on completion. iTweenMoving ignores any second fade
 * until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectFader : MonoBehaviour 
{
	public bool iTweenMoving = false;
	int saveSiblingIndex = 0;

	void OnCompleteHandler()
	{
		iTweenMoving = false;
		transform.parent.SetSiblingIndex(saveSiblingIndex);
		gameObject.SetActive(false);

		// Completion deactivates this object and the parent's TouchPoint child after a fade-in as
		// well as a fade-out, so the parent must hold a child of that name.
		Transform touchPointTrans = gameObject.transform.parent.Find( "TouchPoint" );
		touchPointTrans.gameObject.SetActive(false);
	}

	public void FadeIn()
	{
		if( iTweenMoving ) {
			return;
		}
		iTweenMoving = true;

		saveSiblingIndex = transform.parent.GetSiblingIndex();
		transform.parent.SetAsLastSibling();

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.0f, "delay", 0.3f, "onupdate", "SetValue", "oncomplete", "OnCompleteHandler", "oncompletetarget", gameObject));
	}

	public void FadeOut(bool enlarge, float scale, bool rotate, string rotateForward, float rotateAngle, bool move, string moveForward, float moveDistance)
	{
		if( iTweenMoving ) {
			return;
		}
		iTweenMoving = true;

		saveSiblingIndex = transform.parent.GetSiblingIndex();
		transform.parent.SetAsLastSibling();

		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "delay", 0.3f, "onupdate", "SetValue", "oncomplete", "OnCompleteHandler", "oncompletetarget", gameObject));

		// 拡大(以後のアクションには影響しない)
		if( enlarge ) {
			iTween.ScaleTo(gameObject, iTween.Hash("x", scale, "y", scale, "delay", 0.1f));
		}

		// 回転(以後のアクションには影響しない)
		if( rotate ) {
			// rotateForward = "x", "y", "z"
			iTween.RotateTo(gameObject, iTween.Hash(rotateForward, rotateAngle, "time", 1.0f, "islocal", true));
		}

		// 移動(以後のアクションには影響しない)
		if( move ) {
			// moveForward = "x", "y", "z"
			iTween.MoveTo(gameObject, iTween.Hash(moveForward, moveDistance, "time", 1.0f));
		}
	}

	/// <summary>
	/// iTween calls this by name each frame with alpha from 0 to 1. The tint stays white, and an
	/// Image takes precedence over a SpriteRenderer.
	/// </summary>
	void SetValue(float alpha)
	{
		if( gameObject.GetComponent<Image>() ) {
			gameObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
		}
		else if( gameObject.GetComponent<SpriteRenderer>() ) {
			gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
		}
	}
}
