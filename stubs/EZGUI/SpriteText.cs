// Stand-in for EZ GUI's SpriteText (a text drawn with a bitmap font): keeps its text; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	string m_text = string.Empty;

	public string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}
}
