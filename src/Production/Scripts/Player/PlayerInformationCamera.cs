/*
 * Fits the attached camera to a horizontal band of the UI. UpdateSetting makes it orthographic
 * with size area_y/2 and keeps the viewport's x and width.
 */
using UnityEngine;

/// <summary>
/// 選手情報ウィンドウのアバター表示カメラ。
/// 位置は呼び出し側が決め、表示領域(縦)を pos_y / area_y (UI座標) から設定する。
/// </summary>
[RequireComponent(typeof(Camera))]
public class PlayerInformationCamera : MonoBehaviour
{
	// 表示領域の中心Y (UI座標、画面中央が0)
	public float pos_y = 0.0f;
	// 表示領域の高さ (UI座標)
	public float area_y = 240.0f;

	public void UpdateSetting()
	{
		Camera cam = GetComponent<Camera>();
		float screenSizeX;
		float screenSizeY;
		if (Utility.CalcUiCameraScreenSize(out screenSizeX, out screenSizeY) == null)
		{
			return;
		}

		Rect rect = cam.rect;
		cam.orthographic = true;
		cam.orthographicSize = area_y / 2;
		// Example: screen height 960, pos_y 0 and area_y 240 give viewport y (480-120)/960 = 0.375
		// and height 0.25.
		cam.rect = new Rect(rect.x, (screenSizeY / 2 + pos_y - area_y / 2) / screenSizeY, rect.width, area_y / screenSizeY);
	}
}
