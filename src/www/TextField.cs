/*
 * Keeps the field's text in its own buffer instead of the base input control. Every write goes
 * through Text, which stores the buffer, copies it to the optional Label view and empties the base
 * text. Each frame UpdateInvokeSetting points the base finish callback at OnFinishHook and saves
 * the previous target. OnFinishHook plays a sound and then calls that saved target.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/TextField")]
public class TextField : UITextField
{
    public Label	view;
	
	public string	textBuf = string.Empty;
	
	public string TextBuf
    {
		get { return textBuf; }
		set { Text = value; }
	}
	
	public bool isPlaySeStart = true;
	
	public bool isPlaySeFinish = true;
	
	public override void Start()
	{
		base.Start();
		// Re-applies the buffer through the setter, so the view shows it and the base text is
		// cleared from the start.
		Text = Text;
	}

	public void Update() {
		UpdateInvokeSetting();
	}

	public override string GetInputText( ref KEYBOARD_INFO info )
	{
		if( isPlaySeStart ) {
			Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		}
		base.GetInputText( ref info );
		// Returns the buffer, not the base result; the base call is made only for its side
		// effects.
		return textBuf;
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
			if( view != null ) {
				view.Text = value;
			}
			
			base.Text = string.Empty;
		}
	}

	#region OnFinished Hook
	MonoBehaviour originalScriptWithMethodToInvoke;
	string originalMethodToInvoke = string.Empty;
	public void UpdateInvokeSetting() {
        if (!Application.isPlaying) return;

		// Saves whatever target was set and puts this hook in its place, so the finish event
		// always goes through OnFinishHook first.
		if( scriptWithMethodToInvoke != this ) {
			originalScriptWithMethodToInvoke = scriptWithMethodToInvoke;
			scriptWithMethodToInvoke = this;
		}
		if( methodToInvoke != "OnFinishHook" ) {
			originalMethodToInvoke = methodToInvoke;
			methodToInvoke = "OnFinishHook";
		}
	}
	private void OnFinishHook() {
		if( isPlaySeFinish ) {
			Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		}
		if( originalScriptWithMethodToInvoke != null && ! string.IsNullOrEmpty( originalMethodToInvoke ) ) {
			originalScriptWithMethodToInvoke.Invoke( originalMethodToInvoke, 0f );
		}
	}
	#endregion // OnFinishedHook
}
