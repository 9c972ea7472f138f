// Stand-in for EZ GUI's UIProgressBar: keeps its value (0 to 1); nothing is drawn.
using UnityEngine;

public class UIProgressBar : AutoSpriteBase
{
	float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
