/*
 * Stretches a panel's anchors to cover a screen rectangle and re-applies them whenever that
 * rectangle changes.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;

	/// <summary>
	/// Zero-sized to start, so the first Update always differs and applies the area.
	/// </summary>
	private Rect lastSafeArea = new Rect (0, 0, 0, 0);

	private Rect GetSafeArea() {

		float x = 0.0f;
		float y = 0.0f;

		float width = Screen.width;
		float height = Screen.height;

		return new Rect(x, y, width, height);
	}

	void Start() {
	}

	void ApplySafeArea(Rect area)
	{
		// Converts the pixel rectangle to 0–1 anchors; on a 1080×1920 screen the full rectangle
		// gives (0, 0) to (1, 1).
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;

		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

		lastSafeArea = area;
	}


	void Update()
	{
		Rect safeArea = GetSafeArea ();

		if (safeArea != lastSafeArea)
			ApplySafeArea (safeArea);
	}
}
