/*
 * Pressing C starts a coroutine that waits for the end of the frame. It then saves a transparent
 * PNG, named outputFileName, into outputFilePath through zzTransparencyCapture.
 */
using System.Collections;
using UnityEngine;

public class TransparencyCaptureToFile : MonoBehaviour
{
	public string readMe = "PCの「C」キーでキャプチャできます";

    public string outputFilePath = @"D:\01app\266脱出ゲーム\サンプル";
	public string outputFileName = "default";

	public IEnumerator capture()
	{
		yield return new WaitForEndOfFrame();
        zzTransparencyCapture.captureScreenshot(outputFilePath + "/" + outputFileName + ".png");
	}

    public void Update() {
		if (Input.GetKeyDown(KeyCode.C)){
			StartCoroutine(capture());
		}
    }
}
