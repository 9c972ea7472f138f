/*
 * Text-entry window for a short message. OK reports result 1 and Cancel reports 0, each with the
 * last captured text, and both hide the window before calling back.
 */
using UnityEngine;

public class OP_TwitterPinView : MonoBehaviour
{
	public delegate void Callback( int _result, string _message );
	private Callback callback;
	
	public TextField InputMessageField;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private string postStr = string.Empty;

	//==================================================
	private void Awake()
	{
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void OpendWindow( Callback _callback )
	{
		postStr = string.Empty;
		InputMessageField.Text = postStr;
		
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		SetupWindow();
		callback = _callback;
	}
	
	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
	}
	
	private void SetupWindow()
	{
	}
	
	public void OnFieldInputPostStr()
	{
		// postStr changes only when this input handler fires, so OK returns whatever text was last
		// captured, or the empty string set on open.
		postStr = InputMessageField.Text;
		Debug.Log( "Input:" + postStr );
	}
	
	public void ClickPostButton_OK()
	{
		CloseWindow();
		
		if( callback != null )
		{
			callback( 1, postStr );
		}
	}
	
	public void ClickPostButton_Cancel()
	{
		CloseWindow();
		
		if( callback != null )
		{
			callback( 0, postStr );
		}
	}
	//==================================================
}
