/*
 * A text field that empties its buffer whenever the buffer still equals the registered auto-delete
 * text. A pre-filled default therefore disappears once keyboard input starts.
 */
using UnityEngine;

public class TradeItemListTextField : TextField
{
	private string autoDeleteText;

	public void SetAutomaticDeletionText(string text)
	{
		autoDeleteText = text;
	}

	public override string GetInputText(ref KEYBOARD_INFO info)
	{
		base.GetInputText(ref info);
		// The comparison runs after the base class updates textBuf. Only an exact match with the
		// default clears it, so edited text is kept.
		if (autoDeleteText != null && textBuf == autoDeleteText)
		{
			textBuf = string.Empty;
		}
		return textBuf;
	}
}
