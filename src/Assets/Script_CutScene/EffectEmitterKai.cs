using UnityEngine;

public class EffectEmitterKai : MonoBehaviour {
	
	public float mainDuration;
	public float subDuration;

	private float t;
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		if (t >= mainDuration) {
			Destroy(gameObject);
		} else if (t >= subDuration) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
