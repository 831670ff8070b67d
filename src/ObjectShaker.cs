/*
 * Shakes an object's position for 0.3 seconds via iTween; the light shake is narrower and
 * horizontal only.
 */
using UnityEngine;

public static class ObjectShaker
{
	public static void ShakeNormal(GameObject shakeObj)
	{
		iTween.ShakePosition(shakeObj, iTween.Hash("x", 0.3f, "y", 0.1f, "time", 0.3f));
	}

	public static void ShakeLight(GameObject shakeObj)
	{
		iTween.ShakePosition(shakeObj, iTween.Hash("x", 0.2f, "y", 0.0f, "time", 0.3f));
	}
}
