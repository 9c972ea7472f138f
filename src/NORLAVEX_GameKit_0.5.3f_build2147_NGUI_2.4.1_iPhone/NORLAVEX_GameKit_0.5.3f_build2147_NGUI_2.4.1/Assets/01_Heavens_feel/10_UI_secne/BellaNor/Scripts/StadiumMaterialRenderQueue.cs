using UnityEngine;

// スタジアムマテリアルのレンダーキューをセットする
public class StadiumMaterialRenderQueue : MonoBehaviour {
    public int[]        renderQueue;        // レンダーキュー
    public Material[]   materials;          // マテリアル

    void Awake() {
        int i = 0;
        // renderQueue[i] applies to materials[i], so renderQueue needs at least as many entries as
        // materials.
        foreach( Material mat in materials ) {
            mat.renderQueue = renderQueue[i];
            i++;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
