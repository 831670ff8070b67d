using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム欄のスクロール矢印を点滅させる（arrowLeft / arrowRight に付ける）.
/// GameManager.OnChangedScrollByScroll hides an arrow by setting its Image alpha to 0 and shows it
/// with alpha 1, so the blink only dims a shown arrow (never to 0) and leaves a hidden one alone.
/// </summary>
public class ArrowBlinker : MonoBehaviour
{
    public float blinkInterval = 0.5f;
    public float dimAlpha = 0.3f;

    bool blinking;
    float blinkTime;

    public void startBlink()
    {
        blinking = true;
        blinkTime = 0f;
    }

    public void stopBlink()
    {
        blinking = false;
        SetAlphaIfShown(1f);
    }

    void Update()
    {
        if (!blinking)
        {
            return;
        }
        blinkTime += Time.deltaTime;
        // 点灯と減光を blinkInterval 秒ごとに繰り返す
        bool dim = ((int)(blinkTime / blinkInterval)) % 2 == 1;
        SetAlphaIfShown(dim ? dimAlpha : 1f);
    }

    void SetAlphaIfShown(float alpha)
    {
        Image image = GetComponent<Image>();
        if (image == null || image.color.a <= 0f)
        {
            return;
        }
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
