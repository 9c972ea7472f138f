/*
 * Draws a string through a SystemFontRenderer on the same object, sizing its texture from
 * textWidth and textHeight through Utility.CalcTextureSize and scaling the transform so that its
 * world scale equals that texture size. The text comes either from text or from textId resolved by
 * TextDataManager, and a leading [fontSize:N] tag overrides the computed size. Update redraws
 * whenever the text, id, alignment or color differs from the values recorded at the end of the
 * last UpdateView. The renderer stays hidden until the second LateUpdate and then takes the
 * visibility last requested through SetVisible.
 */
using System;
using UnityEngine;
	
[AddComponentMenu("GUI/Parts/Label")]
[RequireComponent(typeof(SystemFontRendererAutoBind))]
public class Label : MonoBehaviour
{
	public enum Align
	{
		Left,
		Center,
		Right
	}
	
	/// <summary>
	/// Used only when the game constant UI_LABEL_FONT_SIZE_RATIO is absent; see GetRatio.
	/// </summary>
	public float	FONT_SIZE_RATIO	= 1.0f;
	public Color	textColor		= Color.white;
	public int		textSize		= 30;
	public int		textWidth 		= 200;
	public int		textHeight		= 30;
	/// <summary>
	/// Non-zero only after a [fontSize:N] tag was found; it then replaces textSize times the ratio.
	/// </summary>
	private int			newFontSizeValue;
	public Align		drawAlign		= Align.Left;
	
	private int		drawWidth;
	
	private SystemFontRenderer	view;
	
	private bool	isDrawOneLine = true;
	
	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			// Setting Text clears textId so the direct string is not overwritten by an id lookup
			// in UpdateView.
			if (text == null || text != value)
			{
				text = value;
				textId = string.Empty;
				newFontSizeValue = 0;
				DetectCustomKey (text);
				UpdateView();
			}
		}
	}
	public string	text	= string.Empty;
	public string	textId	= string.Empty;
	
	protected string	initText;
	protected string	initTextId;
	
	private string	lastText;
	private string	lastTextId;
	private Align	lastAlign;
	
	private bool	firstUpdate = true;
	
	private bool	visible = true;
	
	private Vector3	changePos = Vector3.zero;
	
	private Color	lastColor = Color.white;
	
	private int		enableCount = 1;

	public void Awake()
	{
		initText = text;
		initTextId = textId;
		view = GetComponent <SystemFontRenderer>();
		if (view == null)
		{
			Debug.LogError("Label#Awake not found SystemFontRenderer.");
		}
		// Kept hidden while LateUpdate counts enableCount down; until then SetVisible only records
		// the requested state.
		renderer.enabled = false;
	}
	
	public void Start()
	{
		UpdateView();
	}
	
	public void Update()
	{
		if (lastText != text || lastTextId != textId || lastAlign != drawAlign || lastColor != textColor)
		{
			// Only a text change resets the tag size; a change of alignment or color keeps it.
			if (lastText != text) newFontSizeValue = 0;
			UpdateView();
		}
	}
	
	public void LateUpdate()
	{
		if (firstUpdate)
		{
			// With enableCount at 1, the first LateUpdate only decrements it to 0 and the second
			// one reveals the renderer.
			if (enableCount-- <= 0)
			{
				firstUpdate = false;
				renderer.enabled = visible;
			}
		}
	}
	
	public void SetInitialText()
	{
		// Clearing lastText makes Update redraw even when initText equals the current text and the
		// setter skips it.
		lastText = null;
		Text = initText;
	}
	
	public void SetInitialTextId()
	{
		// Clearing lastTextId makes the next Update redraw as well.
		lastTextId = null;
		textId = initTextId;
		UpdateView();
	}
	
	public void UpdateView()
	{
		if (view == null)
			return;

		if (!String.IsNullOrEmpty(textId))
		{
			newFontSizeValue = 0;
			text = TextDataManager.Change(textId);
		}

		DetectCustomKey (text);

		// Integer division, so the final size must not be 0: a textHeight of 30 with size 30 gives
		// 1, a single line, while a textHeight of 60 gives 2, which turns on wrapping.
		isDrawOneLine = textHeight / GetFinalTextSize() < 2;
		
		int setSizeX = Utility.CalcTextureSize(textWidth);
		int setSizeY = Utility.CalcTextureSize(textHeight);
		view.textureWidth = setSizeX;
		view.textureHeight = setSizeY;
		
		Transform thisTransform = gameObject.transform;
		
		// Resetting localScale first makes lossyScale equal the parent's scale, so inverse cancels
		// it.
		thisTransform.localScale = Vector3.one;
		Vector3 scale = thisTransform.lossyScale;
		Vector3 inverse = new Vector3(1/scale.x, 1/scale.y, 1/scale.z);
		thisTransform.localScale = Vector3.Scale(new Vector3(setSizeX, setSizeY, 1), inverse);
		
		view.textSize = this.GetFinalTextSize();
					
		UpdateLabelText();
		
		Renderer thisRenderer = renderer;
		thisRenderer.material.color = textColor;
		
		// Subtracting the previous offset recovers the position set from outside, so repeated
		// UpdateView calls do not add offsets up.
		Vector3 marginPos = thisTransform.localPosition - changePos;
		// Integer halves: a texture width of 256 with a textWidth of 200 gives an x offset of 28,
		// and a texture height of 32 with a textHeight of 30 gives a y offset of -1.
		changePos = new Vector3((float)((setSizeX - textWidth) / 2), (float)(-(setSizeY - textHeight) / 2), 0);
		// Alignment shifts only single-line text that is narrower than the box; wrapped text
		// already has drawWidth set to textWidth.
		if (drawWidth < textWidth && isDrawOneLine)
		{
			switch(drawAlign)
			{
			case Align.Left:
			default:
				break;
			case Align.Center:
				// For example, a textWidth of 200 and a drawWidth of 120 shift the text right by
				// 40 for Center, or by 80 for Right.
				changePos.x += ((float)(textWidth) - (float)(drawWidth)) / 2.0f;
				break;
			case Align.Right:
				changePos.x += ((float)(textWidth) - (float)(drawWidth));
				break;
			}
		}
		
		// The pixel offset is converted through the inverse scale so it stays correct in the
		// parent's local space.
		changePos.Scale(inverse);
		thisTransform.localPosition = marginPos + changePos;
		
		// These values are recorded so that Update can detect the next change.
		lastText = text;
		lastTextId = textId;
		lastAlign = drawAlign;
		lastColor = textColor;
	}
	
	protected void UpdateLabelText()
	{
		if (view == null)
			return;
		
		string	viewText;
		if (isDrawOneLine)
		{
			// A single line is measured so that UpdateView can align it; wrapped text is broken to
			// fit textWidth instead.
			drawWidth = SystemFontUtility.GetWidth(text, GetFinalTextSize());
			viewText = text;
		}
		else
		{
			drawWidth = textWidth;
			viewText = SystemFontUtility.MakeLineString(text, GetFinalTextSize(), textWidth);
		}
		view.text = viewText;
	}
	
	public void SetVisible(bool visible)
	{
		this.visible = visible;
		if (!firstUpdate)
		{
			renderer.enabled = visible;
		}
	}
	
	public int GetFinalTextSize()
	{
		// For example, a textSize of 30 and a ratio of 1.2 round to 36; a tag size takes
		// precedence when present.
		return newFontSizeValue != 0 ? newFontSizeValue : Mathf.RoundToInt( textSize * GetRatio() );
	}
	
	public float GetRatio()
	{
		float retRatio = FONT_SIZE_RATIO;
		// The game constant, when it exists, overrides the ratio set on any individual label.
		if( GameConstantDataManager.ContainsId( "UI_LABEL_FONT_SIZE_RATIO" ) ){
			retRatio = GameConstantDataManager.Get( "UI_LABEL_FONT_SIZE_RATIO" ).floatValue;
		}
		
		return retRatio;
	}

	public void DetectCustomKey(string _text)
	{
		if (_text == null)
						return;

		// Captures the digits after "[fontSize:" and the rest of the string; "[fontSize:24]Hi"
		// gives size 24 and the text "Hi", while an empty number such as "[fontSize:]" makes
		// int.Parse throw.
		string pattern = "^\\[fontSize:([0-9]*)\\]([\\s\\S]*)";

		if (System.Text.RegularExpressions.Regex.IsMatch(_text, pattern)) {
			newFontSizeValue = int.Parse (System.Text.RegularExpressions.Regex.Replace (_text, pattern, "$1"));
			// The backing field is written directly, so this neither clears textId nor triggers
			// another redraw.
			text = System.Text.RegularExpressions.Regex.Replace (_text, pattern, "$2");
		}
	}
}
