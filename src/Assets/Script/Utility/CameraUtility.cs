/*
 * Sizes every orthographic camera in the scene from the aspect ratio held in Settings.
 */
using UnityEngine;

/// <summary>
/// カメラの設定.
/// </summary>
public static class CameraUtility
{
	private const float UI_SCREEN_HEIGHT = 640.0f;	// UIの基準の高さ（ドット）

	/// <summary>
	/// シーンの正射影カメラ（UI）を画面に合わせる.
	/// 基準（960x640）より横幅の狭い画面では、UIが横に収まるよう写す範囲を広げる.
	/// </summary>
	public static void setupCamera()
	{
		float ratio = Mathf.Min(1.0f, Settings.Instance.ScreenAspectRatio);
		foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
		{
			if (camera.orthographic)
			{
				// Example: a ratio of 0.8 gives 640 / 2 / 0.8 = 400, and any ratio of 1 or more
				// gives 320.
				camera.orthographicSize = UI_SCREEN_HEIGHT / 2.0f / ratio;
			}
		}
	}
}
