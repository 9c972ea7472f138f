/*
 * Swaps this object's material by index and sizes a child Label to its text. Setting SelectImage
 * stores the index and raises a flag. The next Update applies m_MaterialList[index] once and
 * clears the flag, so the swap waits a frame and needs Start to have found a Renderer.
 */
using UnityEngine;

public class ImageSelectSprite : MonoBehaviour {
	
	public Label m_ChildText;	//GameObject ゲームオブジエクト
	public Material[] m_MaterialList = new Material[10];	//イメージボタンのマテリアルリスト
	
	private Vector3 m_vDefScl;
	private Renderer m_Renderer;
	
	private bool m_bUpdate;
	private int m_nImageIndex;

	void Start () {
		
		//自分のマテリアルを獲得
		m_Renderer = ((GameObject)this.transform.gameObject).GetComponent("Renderer") as Renderer;
		
		//子供のオブジエクトを＆初期化時にテキストのサイズを取る事に
		{
			m_ChildText = ((GameObject)transform.gameObject).GetComponentInChildren<Label>();
			m_vDefScl = transform.localScale;
		}

	}
	
	void Update () {
	
		
		//ゲームオブジエクトとして存在
		if(m_ChildText)
		{
			float switchWidth = m_ChildText.textWidth;
			float switchHeight = m_ChildText.textHeight;
		    m_ChildText.gameObject.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f);
			// Dividing by the scale captured at Start keeps the label at its text size in the
			// world. For example, text width 50 under a parent x-scale of 2 gives a local x of 25.
			m_ChildText.gameObject.transform.localScale = new Vector3( switchWidth/m_vDefScl.x, switchHeight/m_vDefScl.y, 1.0f);
		}
		
		//テクスチャを変える
		if(m_bUpdate&&m_Renderer!=null)
		{
			m_Renderer.material = m_MaterialList[m_nImageIndex];	
			m_bUpdate = false;
		}
	}
	
	//プロパティ
	public int SelectImage
	{
		set
		{
			m_nImageIndex = value;
			m_bUpdate = true;
		}
		get
		{
			return m_nImageIndex;
		}
	}
}
