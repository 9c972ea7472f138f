/*
 * Keeps a stack of close callbacks in a singleton that survives scene loads. Each release of the
 * Escape key calls only the top callback and does not pop it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戻るキー（Android のバックキー）の処理. 開いているウィンドウが閉じる処理を積み、キーで一番上を呼ぶ.
/// </summary>
public class EscapeHandler : MonoBehaviour
{
	public delegate void Callback();

	private static EscapeHandler instance = null;

	private List<Callback> callbackList = new List<Callback>();

	public static EscapeHandler Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject("EscapeHandler");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<EscapeHandler>();
			}
			return instance;
		}
	}

	/// <summary>
	/// 戻るキーで呼ぶ処理を積む.
	/// </summary>
	public void Push(Callback callback)
	{
		callbackList.Add(callback);
	}

	/// <summary>
	/// 積んであれば取り除く.
	/// </summary>
	public void RemoveIfContain(Callback callback)
	{
		// LastIndexOf removes the newest copy, so a callback pushed twice needs two removals. A
		// callback that is not on the stack is ignored.
		int index = callbackList.LastIndexOf(callback);
		if (index >= 0)
		{
			callbackList.RemoveAt(index);
		}
	}

	public void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && callbackList.Count > 0)
		{
			// 呼ばれた側が閉じる時に RemoveIfContain する
			callbackList[callbackList.Count - 1]();
		}
	}
}
