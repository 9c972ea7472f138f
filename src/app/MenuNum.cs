using UnityEngine;

public class MenuNum : MonoBehaviour {

	public GameObject	num1Object;
	public GameObject	num2Object;
	public GameObject	num3Object;
	public GameObject	window3Object;

	private readonly int MAX_VALUE = 999;

	/// <summary>
	/// Starts at -1 so the SetNumber(0) in Awake is not skipped by the change check and hides
	/// everything.
	/// </summary>
	private int num = -1;

	public Texture2D[]		numberResources = new Texture2D[10];
	public Texture2D[]		windowResources = new Texture2D[3];

	void Awake () {
		SetNumber (0);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetNumber( int _num )
	{
		// The check compares the raw argument before clamping, so repeating an out-of-range value
		// redraws again.
		if( num != _num ) {
			num = _num;

			// Negative values show nothing, and values above 999 show as 999.
			if( num < 0 ) {
				num = 0;
			} else if( MAX_VALUE < num ) {
				num = MAX_VALUE;
			}

			// Zero hides the whole badge.
			if( num == 0 ) {
				window3Object.renderer.enabled = false;
				num1Object.renderer.enabled = false;
				num2Object.renderer.enabled = false;
				num3Object.renderer.enabled = false;
			} else if( num < 10 ) {
				window3Object.renderer.enabled = true;
				// Window texture and width follow the digit count: 24, 32 or 40 wide for one, two
				// or three digits.
				window3Object.renderer.material.mainTexture = windowResources[0];
				window3Object.transform.localScale = new Vector3(24, 24, 1);
				num1Object.renderer.enabled = true;
				num1Object.renderer.material.mainTexture = numberResources[num];
				// The -0.1 z offset places the digit in front of the window.
				num1Object.transform.position = window3Object.transform.position + new Vector3(0f, 0f, -0.1f);
				num2Object.renderer.enabled = false;
				num3Object.renderer.enabled = false;
			} else if( num < 100 ) {
				window3Object.renderer.enabled = true;
				window3Object.renderer.material.mainTexture = windowResources[1];
				window3Object.transform.localScale = new Vector3(32, 24, 1);
				num1Object.renderer.enabled = true;
				num1Object.renderer.material.mainTexture = numberResources[num%10];
				num1Object.transform.position = window3Object.transform.position + new Vector3(5f, 0f, -0.1f);
				num2Object.renderer.enabled = true;
				num2Object.renderer.material.mainTexture = numberResources[(int)(num/10)];
				num2Object.transform.position = window3Object.transform.position;
				num2Object.transform.position = window3Object.transform.position + new Vector3(-5f, 0f, -0.1f);
				num3Object.renderer.enabled = false;
			} else {
				window3Object.renderer.enabled = true;
				window3Object.renderer.material.mainTexture = windowResources[2];
				window3Object.transform.localScale = new Vector3(40, 24, 1);
				num1Object.renderer.enabled = true;
				// num1 is always the ones digit on the right. E.g. 347 puts 7 at +10, 4 at 0 and 3
				// at -10.
				num1Object.renderer.material.mainTexture = numberResources[num%10];
				num1Object.transform.position = window3Object.transform.position + new Vector3(10f, 0f, -0.1f);
				num2Object.renderer.enabled = true;
				num2Object.renderer.material.mainTexture = numberResources[(int)(num/10)%10];
				num2Object.transform.position = window3Object.transform.position;
				num2Object.transform.position = window3Object.transform.position + new Vector3(0f, 0f, -0.1f);
				num3Object.renderer.enabled = true;
				num3Object.renderer.material.mainTexture = numberResources[(int)(num/100)];
				num3Object.transform.position = window3Object.transform.position;
				num3Object.transform.position = window3Object.transform.position + new Vector3(-10f, 0f, -0.1f);
			}
		}
	}
}
