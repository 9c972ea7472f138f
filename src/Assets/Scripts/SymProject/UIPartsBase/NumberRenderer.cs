/*
 * Shows a number or free text through the Label on the same object, and drops the text size to
 * three quarters of its starting size for numbers above 9999.
 */
using UnityEngine;

public class NumberRenderer : MonoBehaviour {
	private Label fontRenderer;
	private int baseTextSize;
	public Color setColor;

	void Awake () {
		fontRenderer = GetComponent<Label>();
		baseTextSize = (int)fontRenderer.textSize;
		fontRenderer.textColor = setColor;
	}

	void Start () {

	}

	void Update () {
	
	}
	
	public void UpdateTheNumber(int number) {
		Label l = fontRenderer.GetComponent<Label> ();
		// The size is reset first so a small number shown after a large one returns to full size;
		// for example, a base of 30 gives (int)22.5 = 22 for 10000.
		l.textSize = baseTextSize;
		if(number > 9999) { 
			l.textSize = (int)(baseTextSize * 0.75f);
		}
		fontRenderer.Text = number.ToString();	
	}

	public void SetText(string _str) {
		fontRenderer.Text = _str;	
	}
}
