/*
 * Recovers per-pixel transparency by rendering the main camera twice, once over solid black and
 * once over solid white, and comparing the two reads. capture does this work and restores the
 * camera's clear flags and background color afterward. captureScreenshot covers the full screen,
 * and its string overload writes the result as a PNG file. ReadPixels copies from the active
 * render target, so each Render call must come before its read.
 */
using System.IO;
using UnityEngine;


public class zzTransparencyCapture
{
    public static Texture2D capture(Rect pRect)
    {
        Camera lCamera = Camera.main;

        var lCameraClearFlags = lCamera.clearFlags;
        var lCameraBackgroundColor = lCamera.backgroundColor;

        lCamera.clearFlags = CameraClearFlags.SolidColor;
        lCamera.backgroundColor = Color.black;
        lCamera.Render();

        var lTextureWhenBlack = captureView(pRect);

        lCamera.backgroundColor = Color.white;
        lCamera.Render();

        var lTextureWhenWhite = captureView(pRect);

        for (int x = 0; x < lTextureWhenWhite.width; x++)
        {
            for (int y = 0; y < lTextureWhenWhite.height; y++)
            {
                var lColorWhenBlack = lTextureWhenBlack.GetPixel(x, y);
                var lColorWhenWhite = lTextureWhenWhite.GetPixel(x, y);

                //レイヤーUIの部分が残ってしまうので、そこだけ無視する。	
                if (lColorWhenBlack != Color.clear)
                {
                    lTextureWhenWhite.SetPixel(x, y, getColor(lColorWhenBlack, lColorWhenWhite));
                }
            }
        }
        // Apply uploads the edited pixels; the white texture becomes the result and the black one
        // is destroyed.
        lTextureWhenWhite.Apply();

        var lResult = lTextureWhenWhite;

        GameObject.DestroyImmediate(lTextureWhenBlack);

        lCamera.backgroundColor = lCameraBackgroundColor;
        lCamera.clearFlags = lCameraClearFlags;
        return lResult;
    }
    public static Texture2D captureScreenshot()
    {
        return capture(new Rect(0, 0, Screen.width, Screen.height));
    }
    public static void captureScreenshot(string pFileName)
    {
        var lTexture = captureScreenshot();
        try
        {
            // FileMode.Create overwrites an existing file, and the finally block destroys the
            // texture even if writing fails.
            using (var lFileStream = new FileStream(pFileName, FileMode.Create))
            {
                var lFileWriter = new BinaryWriter(lFileStream);
                lFileWriter.Write(lTexture.EncodeToPNG());
            }
        }
        finally
        {
            GameObject.DestroyImmediate(lTexture);
        }
    }
    private static Color getColor(Color pColorWhenBlack, Color pColorWhenWhite)
    {
        // Alpha comes from the red channel alone: red 0.2 over black and 0.6 over white gives 1 +
        // 0.2 - 0.6 = 0.6, and 0.2 / 0.6 gives about 0.33 as the unblended red.
        float lT = getAlpha(pColorWhenBlack.r, pColorWhenWhite.r);
        // A fully transparent pixel returns Color.clear, which also avoids dividing by zero.
        if (lT == 0) return Color.clear;
        return new Color(pColorWhenBlack.r / lT, pColorWhenBlack.g / lT, pColorWhenBlack.b / lT, lT);
    }
    private static float getAlpha(float pColorWhenZero, float pColorWhenOne)
    {
        return 1 + pColorWhenZero - pColorWhenOne;
    }
    private static Texture2D captureView(Rect pRect)
    {
        // Width and height are truncated to int, and the texture uses ARGB32 without mipmaps.
        var lTexture = new Texture2D((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);
        lTexture.ReadPixels(pRect, 0, 0, false);
        return lTexture;
    }
}
