using UnityEngine;

/// <summary>
/// Every callback is empty, so the component has no run-time effect.
/// </summary>
public class CutSceneTrigger : MonoBehaviour {
	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
