// Stand-in for EZ GUI / SpriteManager 2's AutoSpriteBase (the base of its sprites and controls): the sprite's size,
// its colour and the part of the texture it shows. Nothing is drawn.
using UnityEngine;

public class AutoSpriteBase : MonoBehaviour
{
	public float width;
	public float height;

	protected Color m_color = Color.white;
	protected Rect m_uvs;

	public Color Color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public virtual void Start()
	{
	}

	public void Setup(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetUVs(float x, float y, float w, float h)
	{
		m_uvs = new Rect(x, y, w, h);
	}
}
