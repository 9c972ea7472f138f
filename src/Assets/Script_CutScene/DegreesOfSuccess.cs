/*
 * Animates a label's number from its old value to a new one over 0.45 seconds.
 */
using UnityEngine;

public class DegreesOfSuccess : MonoBehaviour {
	public Label label;
	public int number;

	// Use this for initialization
	void Awake () {

	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateTheNumber(int numberTo) {
		iTween.ValueTo(gameObject, iTween.Hash("from",number, "to", numberTo, "time", 0.45f, "onupdate", "ShowValueChanging", "onupdatetarget", gameObject));
		// The number is stored at once, so a call made mid-tween starts from this target.
		number = numberTo;
	}

	public void ShowValueChanging(float newValue) {
		label.text = ((int)newValue).ToString();
	}
}
