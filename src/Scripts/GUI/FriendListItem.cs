using UnityEngine;

public class FriendListItem : MonoBehaviour {
	
	/// <summary>
	/// The value is only stored; nothing in this class reads it.
	/// </summary>
	public string Name
	{
		get;
		set;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
