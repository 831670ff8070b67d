/*
 * Provides static coroutine helpers that tween a Transform's scale, a SpriteRenderer's color, a
 * Light's range and an Image's color over time. Two plain helpers set alpha and measure a sprite's
 * scaled size. The coroutines must be started with StartCoroutine, and each step advances by
 * Time.deltaTime and yields null until the next frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public static class Tools
{
    // obj 対象のTransform
    // desireScale 変えたい大きさ
    // duration 何秒かけて変えるか
    public static IEnumerator ChangeScale(Transform obj, Vector3 desireScale, float duration)
    {
        Vector3 startScale = obj.localScale;

        // Progress grows by deltaTime/duration each frame, so a duration of 0.5 at 60 fps adds
        // about 0.033 per frame and ends after about 30 frames; Lerp clamps values above 1, so the
        // last frame lands on desireScale.
        float scale = 1.0f / duration;
        float i = 0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * scale;
            obj.localScale = Vector3.Lerp(startScale, desireScale, i);
            yield return null;
        }
    }

    // スプライト(SpriteRenderer)の色をかえる関数
    // target 対象のSpriteRenderer
    // duration 何秒かけて変えるか
    // color 変えたい色
    public static IEnumerator ChangeSpriteColor(SpriteRenderer target, float duration, Color color)
    {
        float timeElapsed = 0f;
        Color startColor = target.color;
        Color endColor = color;

        // The final step can push timeElapsed past duration; Color.Lerp clamps the ratio, so the
        // end color is still reached.
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;

            target.color = Color.Lerp(startColor, endColor, timeElapsed / duration);
            yield return null;
        }
    }

    /// <summary>
    /// The start value is taken from startRange, not read from light.range.
    /// </summary>
    public static IEnumerator ChangeLightRange(Light light, float startRange, float desireRange, float duration)
    {
        float scale = 1.0f / duration;
        float i = 0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * scale;
            light.range = Mathf.Lerp(startRange, desireRange, i);
            yield return null;
        }
    }

    // targetの色をなめらかににしてblinkQTYの数だけ点滅を繰り返す
    // target 対象のImage
    // blinkQTY 点滅させる回数
    // duration 何秒かけて変えるか(片道)
    // colorStart はじめの色
    // colorEnd 変えたい色
    public static IEnumerator ColorSmoothBlink(Image target, int blinkQTY, float duration, Color colorStart, Color colorEnd)
    {
        float scale = 1.0f / duration;

        for (int i = 0; i < blinkQTY; i++)
        {
            // Inactivity is checked only at the start of each pass, so a pass already running goes
            // on to its end.
            if (target.gameObject.activeInHierarchy == false)
            {
                break;
            }

            // Each pass runs one direction, chosen only when the current color exactly equals one
            // endpoint; any other color makes the pass a single empty frame.
            if (target.color == colorStart)
            {
                float j = 0f;
                while (j < 1.0f)
                {
                    j += Time.deltaTime * scale;
                    target.color = Color.Lerp(colorStart, colorEnd, j);
                    yield return null;
                }
            }
            else if (target.color == colorEnd)
            {
                float j = 0f;
                while (j < 1.0f)
                {
                    j += Time.deltaTime * scale;
                    target.color = Color.Lerp(colorEnd, colorStart, j);
                    yield return null;
                }
            }

            yield return null;
        }
    }

    // 色のアルファを変える
    public static Color GetColorTransparent(Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    //本当の大きさを取得する
    public static Vector2 TrueSize(Transform obj)
    {
        // Only the sprite's local bounds and localScale are used, so parent scale and rotation are
        // left out; bounds of 2 by 1 at scale (1.5, 2) give (3, 2).
        SpriteRenderer sRenderer = obj.GetComponent<SpriteRenderer>();
        float X = sRenderer.sprite.bounds.size.x * obj.localScale.x;
        float Y = sRenderer.sprite.bounds.size.y * obj.localScale.y;

        return new Vector2(X, Y);
    }
}
