using UnityEngine;

public class FriendScrollList : MonoBehaviour {

	//フレンドリストのScroleList
	public UIScrollList list;
	
	// フレンドバナーのプレハブ
	public Transform friendBanner;
	
	// Use this for initialization
	void Start () {
		
		// The loop runs once, so exactly one banner is added at a fixed position.
		for (int i = 0; i < 1; i++) {
			// 表示位置を計算
			Vector3 pos = new Vector3( 0.0f, 2.0f, -1.0f);
			
			// listにバナーを追加
			Transform friendBannerClone = (Transform)Instantiate(friendBanner, pos, Quaternion.identity);
			list.AddItem(friendBannerClone.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
