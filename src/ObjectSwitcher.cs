/*
 * Fades an Image or SpriteRenderer in or out over a caller-given time with no delay, treating full
 * opacity as the switch being on. The parent is raised to the last sibling during the fade and put
 * back at its saved index on completion. iTweenMoving ignores further fade requests until then,
 * and the object stays active after fading.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSwitcher : MonoBehaviour 
{
	public bool iTweenMoving = false;
	int saveSiblingIndex = 0;
	
	void OnCompleteHandler()
	{
		iTweenMoving = false;
		transform.parent.SetSiblingIndex(saveSiblingIndex);
	}

	public void FadeIn(float actionTime)
	{
		if( iTweenMoving ) {
			return;
		}
		iTweenMoving = true;
		
		saveSiblingIndex = transform.parent.GetSiblingIndex();
		transform.parent.SetAsLastSibling();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", actionTime, "delay", 0.0f, "onupdate", "SetValue", "oncomplete", "OnCompleteHandler", "oncompletetarget", gameObject));
	}
	
	public void FadeOut(float actionTime)
	{
		if( iTweenMoving ) {
			return;
		}
		iTweenMoving = true;
		
		saveSiblingIndex = transform.parent.GetSiblingIndex();
		transform.parent.SetAsLastSibling();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", actionTime, "delay", 0.0f, "onupdate", "SetValue", "oncomplete", "OnCompleteHandler", "oncompletetarget", gameObject));
	}
	
	void SetValue(float alpha)
	{
		if( gameObject.GetComponent<Image>() ) {
			gameObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
		}
		else if( gameObject.GetComponent<SpriteRenderer>() ) {
			gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
		}
	}

	/// <summary>
	/// Returns true only when the color equals opaque white, as FadeIn leaves it. Mid-fade, faded
	/// out, or with neither component, it returns false.
	/// </summary>
	public bool GetSwitchStatus()
	{
		bool switchStatus = false;
		if( gameObject.GetComponent<Image>() ) {
			if( gameObject.GetComponent<Image>().color == new Color(1, 1, 1, 1) ) {
				switchStatus = true;
			}
			else {
				switchStatus = false;
			}
		}
		else if( gameObject.GetComponent<SpriteRenderer>() ) {
			if( gameObject.GetComponent<SpriteRenderer>().color == new Color(1, 1, 1, 1) ) {
				switchStatus = true;
			}
			else {
				switchStatus = false;
			}
		}

		return switchStatus;
	}
}
