/*
 * Keeps each object in the inspector array alive across scene loads, once at startup.
 */
using UnityEngine;

public class TopPage : MonoBehaviour {

	public GameObject[] dontDestroyThem;

	// Use this for initialization
	void Start () {
		foreach( var obj in dontDestroyThem){
			DontDestroyOnLoad( obj);
		}
	}
}
