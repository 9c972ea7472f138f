using UnityEngine;

/// <summary>
/// Window shown from elsewhere; Close only hides it by deactivating its object.
/// </summary>
public class PopUpWindow : MonoBehaviour 
{

	public PopUpWindow()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	private void Close()
	{
		// Hides the window without destroying it, so it can be shown again.
		gameObject.active = false;
	}
}
