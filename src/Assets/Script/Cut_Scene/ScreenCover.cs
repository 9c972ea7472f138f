/*
 * Lazily creates one ScreenCover on a GameObject that survives scene loads. SetVisible toggles
 * that whole object, and a hidden cover is still reachable through instance.
 */
using UnityEngine;

/// <summary>
/// 画面の覆い（シーンをまたいで残る）. カットシーンなど 3D を全面に出す間は隠す.
/// </summary>
public class ScreenCover : MonoBehaviour
{
	private static ScreenCover instance = null;

	public static ScreenCover GetInstance()
	{
		if (instance == null)
		{
			GameObject obj = new GameObject("ScreenCover");
			DontDestroyOnLoad(obj);
			instance = obj.AddComponent<ScreenCover>();
		}
		return instance;
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
