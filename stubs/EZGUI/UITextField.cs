// Stand-in for EZ GUI's UITextField: a text entry field. Type(text) is what a person typing on the keyboard does (the
// Player's "type"): the field is asked for the text to edit (GetInputText), takes the entered text and calls the
// method named methodToInvoke on scriptWithMethodToInvoke. Nothing is drawn.
using UnityEngine;

public class UITextField : AutoSpriteBase, IUIObject
{
	public TouchScreenKeyboardType type;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;

	string m_text = string.Empty;

	public object Data { get; set; }

	public virtual string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public virtual string GetInputText(ref KEYBOARD_INFO info)
	{
		return m_text;
	}

	public void Type(string text)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		KEYBOARD_INFO info = new KEYBOARD_INFO();
		GetInputText(ref info);
		Text = text;
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}
