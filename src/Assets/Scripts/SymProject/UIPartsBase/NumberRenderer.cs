using UnityEngine;

public class NumberRenderer : MonoBehaviour {
	private Label fontRenderer;
	public Color setColor;

	void Awake () {
		fontRenderer = GetComponent<Label>();
		fontRenderer.textColor = setColor;
	}

	void Start () {

	}

	void Update () {
	
	}
	
	public void UpdateTheNumber(int number) {
		if(number > 9999) { 
			Label l = fontRenderer.GetComponent<Label> ();
			l.textSize = (int)(l.textSize * 0.75f);
		}
		fontRenderer.Text = number.ToString();	
	}

	public void SetText(string _str) {
		fontRenderer.Text = _str;	
	}
}
