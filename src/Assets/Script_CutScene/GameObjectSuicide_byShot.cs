using UnityEngine;

public class GameObjectSuicide_byShot : MonoBehaviour {
	public FinishPattern.ShotType shotTypeToLive;
	public bool excludeSelectedShotType;

	// Use this for initialization
	void Start () {
	}
}
