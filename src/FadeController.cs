using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 部屋の上に重ねるフェード（fadeDialog1 に付ける。同じオブジェクトの Image の透明度を変える）.
/// FadeOut covers the room, FadeIn uncovers it. The Image is enabled only while it covers some of
/// the room (alpha above 0), because GameManager sends taps to the GameParts layer while it is
/// active. A room move swaps the room 0.3 s (sub room) or 0.5 s after StartFadeOut, so the normal
/// fade is shorter than that. A new fade replaces one still running.
/// </summary>
public class FadeController : MonoBehaviour
{
    public float fadeTime = 0.25f;
    public float slowFadeTime = 1.5f;

    //実行中のフェードの番号
    private int fadeNumber = 0;

    public void StartFadeIn()
    {
        StartFade(0f, fadeTime, false);
    }

    public void StartFadeOut()
    {
        StartFade(1f, fadeTime, false);
    }

    public void StartFadeOutIn()
    {
        StartFade(1f, fadeTime, true);
    }

    public void StartFadeInImmediately()
    {
        StartFade(0f, 0f, false);
    }

    public void StartFadeOutImmediately()
    {
        StartFade(1f, 0f, false);
    }

    public void StartFadeInSlowly()
    {
        StartFade(0f, slowFadeTime, false);
    }

    public void StartFadeOutSlowly()
    {
        StartFade(1f, slowFadeTime, false);
    }

    private void StartFade(float to, float seconds, bool backIn)
    {
        fadeNumber++;
        StartCoroutine(FadeCoroutine(fadeNumber, to, seconds, backIn));
    }

    //seconds 秒かけて透明度を to にする（0 秒ならすぐ）。backIn なら続けて元に戻す
    private IEnumerator FadeCoroutine(int number, float to, float seconds, bool backIn)
    {
        Image image = GetComponent<Image>();
        float from = image.enabled ? image.color.a : 0f;
        float elapsed = 0f;
        SetAlpha(image, from);
        while (elapsed < seconds)
        {
            yield return null;
            if (number != fadeNumber)
            {
                yield break;
            }
            elapsed += Time.deltaTime;
            SetAlpha(image, elapsed < seconds ? from + (to - from) * (elapsed / seconds) : to);
        }
        SetAlpha(image, to);

        if (backIn)
        {
            StartFade(0f, seconds, false);
        }
    }

    private void SetAlpha(Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
        image.enabled = alpha > 0f;
    }
}
