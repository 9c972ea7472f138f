/*
 * Toggles a window object's renderer, applying the texture and a 24 by 24 scale when shown; Awake
 * starts it hidden.
 */
using UnityEngine;

public class MenuIcon : MonoBehaviour {
	
	public Texture2D windowResources;
	public GameObject windowObject;
	
	void Awake () {
		SetIcon (false);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetIcon ( bool disp )
	{
		if(!disp){
			windowObject.renderer.enabled = false;
		}else{
			windowObject.renderer.enabled = true;
			windowObject.renderer.material.mainTexture = windowResources;
			windowObject.transform.localScale = new Vector3(24, 24, 1);
		}
	}
}
