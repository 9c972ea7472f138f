/*
 * Before GuiCameraClipController starts, an unset centerObject defaults to the parent, so the clip
 * camera centres on its list.
 */
using UnityEngine;

/// <summary>
/// スクロールリストの表示範囲を切り抜くカメラ (親のリストを中心に映す。SetCamRect で範囲を直接指定もできる)
/// </summary>
[AddComponentMenu("GUI/Misc/ScrollListCameraController")]
public class ScrollListCameraController : GuiCameraClipController
{
	public override void Start()
	{
		if (centerObject == null && transform.parent != null)
		{
			centerObject = transform.parent.gameObject;
		}
		base.Start();
	}
}
