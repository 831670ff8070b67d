/*
 * Pulls the attached RectTransform's anchors inside the device safe area once, on Awake.
 */
using UnityEngine;

public class SafeAreaBounds : MonoBehaviour
{
    private RectTransform target;

    private void Awake()
    {
        this.target = this.GetComponent<RectTransform>();
        this.ApplySafeArea();
    }


    private void ApplySafeArea()
    {
        var safeArea = Screen.safeArea;

        var minAnchor = safeArea.position;
        var maxAnchor = safeArea.position + safeArea.size;

        // Pixels become normalised anchor units; e.g. width 1000 with safe x 50 and width 900
        // gives 0.05 to 0.95, so an anchorMin.x of 0 is clamped up to 0.05.
        minAnchor.x /= Screen.width;
        minAnchor.y /= Screen.height;
        maxAnchor.x /= Screen.width;
        maxAnchor.y /= Screen.height;

        this.target.anchorMin = new Vector2(Mathf.Clamp(this.target.anchorMin.x, minAnchor.x, maxAnchor.x), Mathf.Clamp(this.target.anchorMin.y, minAnchor.y, maxAnchor.y));
        this.target.anchorMax = new Vector2(Mathf.Clamp(this.target.anchorMax.x, minAnchor.x, maxAnchor.x), Mathf.Clamp(this.target.anchorMax.y, minAnchor.y, maxAnchor.y));
    }
}
