// Stand-in for unity-webview's WebViewObject (a native web view over the game screen): keeps the URL it is told to
// load, its place and size and whether it is shown; nothing is drawn and no page is loaded or run.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public float x;
	public float y;
	public float w;
	public float h;
	public string url;
	public bool visibility;

	// ページは動かないので、JavaScript から呼ばれることはない
	public void Init(Action<string> cb)
	{
	}

	public void EvaluateJS(string js)
	{
	}

	public void SetSize(float x, float y, float w, float h, bool keepAspect)
	{
		this.x = x;
		this.y = y;
		this.w = w;
		this.h = h;
	}

	public void SetSize(float x, float y, float w, float h, float baseWidth, float baseHeight, bool keepAspect)
	{
		SetSize(x, y, w, h, keepAspect);
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
	}

	public void clearCache(bool includeDiskFiles)
	{
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}
}
