using UnityEngine;

public class EffectEmitter : MonoBehaviour {
	public float duration;
	private float t;

	void Awake () {

	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// The object destroys itself after duration seconds of scaled time. A duration of zero or
		// less destroys it on the first frame.
		if (t >= duration) {
			Destroy(gameObject);
		}
	}
}
