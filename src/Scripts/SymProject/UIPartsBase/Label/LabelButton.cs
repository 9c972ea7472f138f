/*
 * A UIButton whose caption is drawn by a separate Label and whose clicks are routed through its
 * own OnClickHook, so a sound effect plays before the configured handler runs. Each Update points
 * the inherited scriptWithMethodToInvoke and methodToInvoke at this object and saves the previous
 * values, and OnClickHook later invokes the saved method by name. The caption comes either from
 * textId, which UpdateView resolves through TextDataManager, or from text set directly, which
 * clears textId.
 */
using System;
using UnityEngine;

[AddComponentMenu("GUI/Parts/LabelButton")]
public class LabelButton : UIButton
{
	public		Label	view;
	
	public static readonly string	DEFAULT_SE_CLICK	= "13_button";
	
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
	public string	textBuf	= string.Empty;
	public string	textId	= string.Empty;
	
	private bool	isYetNotSettingVisible;
	
	public bool						isPlaySeClick = true;
	public string					seNameClick = string.Empty;
	
	private MonoBehaviour			originalScriptWithMethodToInvoke;
	private string					originalMethodToInvoke = string.Empty;

	public override void Start()
	{
		base.Start();
		UpdateView();
	}

	public void Update()
	{
		// Sceneロード後初回のみ有効化してしまうのでここでも行う
		if (isYetNotSettingVisible) {
			SetVisible (IsVisible ());
		}
		
		UpdateInvokeSetting();
	}
	
	public void UpdateView()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		
		if (!String.IsNullOrEmpty(textId))
		{
			textBuf = TextDataManager.Change (textId);
		}
		
		UpdateLabelText();
	}

	public bool IsVisible()
	{
		return renderer.enabled;
	}
	public void SetVisible(bool visible)
	{
		renderer.enabled = visible;
		// A missing collider leaves the flag set, so Update re-applies the current visibility
		// every frame for as long as there is no collider.
		isYetNotSettingVisible = collider == null;
		if (! isYetNotSettingVisible) {
			collider.enabled = visible;
		}
		if (view != null)
		{
			view.SetVisible(visible);
		}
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
			textId = string.Empty;
			UpdateLabelText();
		}
	}
	
	protected void UpdateLabelText()
	{
		if (view != null)
		{
			view.Text = textBuf;
		}
		// The base button's own text is blanked so that only the Label draws the caption.
		base.Text = string.Empty;
	}

	// 作成したスクリプト内のOnClickHookをOKにするようにゴリゴリ設定する
	public void UpdateInvokeSetting() {
		if ( !Application.isPlaying ) {
			return;
		}

		// After the first rewiring these checks see this object and OnClickHook, so the saved
		// originals are kept; a target or method assigned later, for example by
		// LabelButtonWrapper.UpdatePart, is captured on the next frame.
		if ( scriptWithMethodToInvoke != this ) {
			originalScriptWithMethodToInvoke = scriptWithMethodToInvoke;
			scriptWithMethodToInvoke = this;
		}
		if ( methodToInvoke != "OnClickHook" ) {
			originalMethodToInvoke = methodToInvoke;
			methodToInvoke = "OnClickHook";
		}
	}

	private void OnClickHook() {
		if ( isPlaySeClick ) {
			string seName = seNameClick;
			if (string.IsNullOrEmpty( seName ) ) {
				seName = DEFAULT_SE_CLICK;
			}
			Sound.PlaySe (seName);
		}
		
		if ( originalScriptWithMethodToInvoke != null && !String.IsNullOrEmpty( originalMethodToInvoke ) ) {
			// The saved handler is called through MonoBehaviour.Invoke with zero delay, and only
			// when both a target and a method name were saved.
			originalScriptWithMethodToInvoke.Invoke (originalMethodToInvoke, 0);
		}
	}
}
