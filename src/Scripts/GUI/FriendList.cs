using UnityEngine;

public class FriendList: MonoBehaviour {
	
	public UIPanelManager uiPanelManager;
	
	public Transform itemPrefab;
	
	public UIScrollList uiScrollList;
	
	// Use this for initialization
	void Start () {
		//音楽変更
		Sound.PlayBgm(0);

		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	// itemPrefab から項目を１つ作る
	public UIListItemContainer Instantiate () {
		// This returns null when the prefab has no UIListItemContainer.
		Transform item = (Transform)Object.Instantiate(itemPrefab);
		return item.GetComponent<UIListItemContainer>();
	}
	
	
	
}
