/*
 * A UIListItem whose caption is kept in textBuf and drawn by an attached Label, while the base
 * item's own text is kept empty.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GUI/List/LabelListItem")]
public class LabelListItem : UIListItem
{
	public Label	view;
	
	public string TextBuf
	{
		get
		{
			return textBuf;
		}
		set
		{
			Text = value;
		}
	}
	public string textBuf = string.Empty;
	
	public override void Start()
	{
		base.Start();
		// Assigning Text to itself pushes the serialized textBuf into the Label and clears the
		// base text once the base has started.
		Text = Text;
	}
	
	public override string Text
	{
		get
		{
			return textBuf;
		}
		set
		{
			textBuf = value;
			if (view != null)
			{
				view.Text = value;
			}
			base.Text = string.Empty;
		}
	}
}
