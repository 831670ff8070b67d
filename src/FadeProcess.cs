using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面全体のフェード（GameManager のオブジェクトに付ける）.
/// Fadeout(outSeconds, inSeconds) covers the screen over outSeconds and uncovers it over the
/// following inSeconds, so a caller's screen swap at outSeconds happens under the cover. A new
/// fade replaces one still running.
/// </summary>
public class FadeProcess : MonoBehaviour
{
    //FadeImage を持つオブジェクト
    public GameObject fade;

    //実行中のフェードの番号（新しいフェードが始まると古いものは止まる）
    private int fadeNumber = 0;

    //フェードアウト（覆う）してからフェードイン（戻す）。覆い終わった時に onCovered を呼ぶ
    public void Fadeout(float outSeconds, float inSeconds, Action onCovered = null)
    {
        fadeNumber++;
        StartCoroutine(FadeCoroutine(fadeNumber, false, outSeconds, inSeconds, onCovered));
    }

    /// <summary>
    /// Starts from a fully covered screen, keeps it covered for coveredSeconds, calls onCovered,
    /// then uncovers over inSeconds.
    /// </summary>
    public void Fadein(float coveredSeconds, float inSeconds, Action onCovered = null)
    {
        fadeNumber++;
        StartCoroutine(FadeCoroutine(fadeNumber, true, coveredSeconds, inSeconds, onCovered));
    }

    private IEnumerator FadeCoroutine(int number, bool startCovered, float firstSeconds, float inSeconds, Action onCovered)
    {
        IFade fadeImage = fade.GetComponent<FadeImage>();
        if (startCovered)
        {
            fadeImage.Range = 1f;
        }
        yield return ChangeRange(number, fadeImage, 1f, firstSeconds);

        if (number != fadeNumber)
        {
            yield break;
        }
        if (onCovered != null)
        {
            onCovered();
        }

        yield return ChangeRange(number, fadeImage, 0f, inSeconds);
    }

    //Range を seconds 秒かけて to まで変える（フレームごと）
    private IEnumerator ChangeRange(int number, IFade fadeImage, float to, float seconds)
    {
        float from = fadeImage.Range;
        float elapsed = 0f;
        while (elapsed < seconds)
        {
            yield return null;
            if (number != fadeNumber)
            {
                yield break;
            }
            elapsed += Time.deltaTime;
            fadeImage.Range = elapsed < seconds ? from + (to - from) * (elapsed / seconds) : to;
        }
        if (number == fadeNumber)
        {
            fadeImage.Range = to;
        }
    }
}
