/*
 * Computes once, from the main camera, the screen's world-space edges, 95% horizontal safe limits,
 * limits 10 units beyond each edge, and world units per horizontal pixel.
 */
using UnityEngine;

public static class ScreenData {


	public static float Top;
	public static float Bottom;
	public static float Right;
	public static float Left;

	public static float SafeRight;
	public static float SafeLeft;


	public static float OverTop;
	public static float UnderBottom;
	public static float OverRight;
	public static float OverLeft;

    public static float X_RatioByPx;


    static ScreenData() {

		// Runs on the first access to any field, so the main camera must exist by then.
		Vector3 screenTopRight = Camera.main.ScreenToWorldPoint( new Vector3( Screen.width, Screen.height, - Camera.main.transform.position.z ) );
		Top = screenTopRight.y;
		OverTop = Top + 10;

		Right = screenTopRight.x;
		SafeRight = Right * 0.95f;
		OverRight = Right + 10;

		// Left mirrors Right, which assumes the camera is centred on x = 0.
		Left = - screenTopRight.x;
		SafeLeft = Left * 0.95f;
		OverLeft = Left - 10;

		Bottom = Camera.main.ScreenToWorldPoint( new Vector3( Screen.width, 0, - Camera.main.transform.position.z ) ).y;
		UnderBottom = Bottom - 10;

        X_RatioByPx = Right * 2 / Screen.width;
    }
}
