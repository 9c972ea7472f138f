/*
 * Creates a LabelButton from a prefab as a child in Awake, then in Start copies its own click
 * target, method name and text settings onto that button. When textId is non-empty, text is not
 * pushed and the button's UpdateView resolves the id instead.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/LabelButtonWrapper")]
public class LabelButtonWrapper : MonoBehaviour
{
	public LabelButton	prefab;
	
	public LabelButton Button { get; private set; }
	
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string		text	= string.Empty;
	public string		textId	= string.Empty;
	public string		methodToInvoke = string.Empty;
	
	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			textId = string.Empty;
			text = value;
		}
	}

	public void Awake()
	{
		CreatePart();
	}

	public void Start()
	{
		UpdatePart();
	}
	
	private void CreatePart()
	{
		LabelButton go = Instantiate(prefab) as LabelButton;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		// Parenting happens before localPosition is zeroed, so the button ends up at this object's
		// origin.
		Utility.SetActiveAndLayerRecursively(go.gameObject, gameObject);
		this.Button = go;
	}
	
	public void UpdatePart()
	{
		LabelButton button = Button;
		button.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
		button.methodToInvoke = methodToInvoke;
		button.textId = textId;
		if (string.IsNullOrEmpty(textId))
		{
			button.Text = text;
		}
		button.UpdateView();
	}
}
