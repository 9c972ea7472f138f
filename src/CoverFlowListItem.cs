/*
 * Holds one cover flow item's id, type, name and image path, set through one-argument methods that
 * fit the name-keyed calls SetItem makes. Name and Image only mark a change. The next Update
 * builds a fresh material from m_BaseMaterial and loads the image from the asset bundle if one was
 * set, otherwise from Resources. It also writes the name to a child SystemFontRenderer.
 */
using UnityEngine;
using System;

public class CoverFlowListItem : MonoBehaviour
{
    public long m_nId;
    public int m_nType;
    public string m_strName;
    public string m_strImage;
	private bool m_bUpdate;
	private bool m_bUpdateImage;
	public Material m_BaseMaterial;
	public Renderer m_Renderer;

	private AssetBundle bundle;

	public Texture ItemTexture {
		get {
			return m_Renderer.material.mainTexture;
		}		
	}
	
    public void Id(long nId)
    {
        m_nId = nId;
    }
    
    public void Name(string strName)
    {
        m_strName = strName;
        m_bUpdate = true;
    }
    
    public void Image(string strImage)
    {
		Debug.Log("[CoverFlowListItem] Image: " + strImage);
        m_strImage = strImage;
		m_bUpdateImage = true;
    }
    
    public void Type(int nType)
    {
        m_nType = nType;
    }
    
    public void SetTexture(Texture2D _tex)
    {
		if (m_Renderer != null) {
			m_Renderer.material.mainTexture = _tex;
		}
	}	

	public void SetAssetBundle(AssetBundle _bundle)
	{
		Debug.Log("[CoverFlowListItem] SetAssetBundle: " + _bundle);
		bundle = _bundle;
	}
    
	// Use this for initialization
	void Start ()
    {
	}
	
    void Update ()
    {
		if (m_bUpdateImage) {
			// Copies the base material so each item gets its own texture without changing the
			// shared one.
			Material m = new Material(m_BaseMaterial);
			
			try {
				Texture tex = null;
				if (bundle != null) {
					tex = bundle.Load(m_strImage) as Texture;
				}
				else {
					tex = Resources.Load(m_strImage) as Texture;
				} 
				m.mainTexture = tex;
			}
			catch (System.Exception e) {
				Debug.LogError(e);
				m.mainTexture = null;
			}
			m_Renderer.material = m;
            m_bUpdateImage = false;
		}
		
		if (m_bUpdate)
		{
			SystemFontRenderer label = base.gameObject.GetComponentInChildren<SystemFontRenderer>();
			if (label != null)
			{
				label.text = m_strName;
			}

            m_bUpdate = false;		
		}
	}

	/// <summary>
	/// 画像データを返す
	/// </summary>
	/// <returns>
	/// 画像データ<see cref="Texture"/>
	/// </returns>
	public Texture GetItemTexture() {
		// Loads the image directly when the material has no texture yet, such as before the first
		// Update has applied it.
		Texture texture = ItemTexture;
		if (texture == null) {
			if (bundle != null) {
				texture = bundle.Load(m_strImage) as Texture;
			}
			else {
				texture = Resources.Load(m_strImage) as Texture;
			} 
		}
		return texture;
	}  
}
