/*
 * Window that collects a user name and password from two fields and returns them through the
 * callback, with result 1 for OK and 0 for Cancel. The values are captured by the field-input
 * handlers, and isPushButton makes sure only one button press counts per opening.
 */
using UnityEngine;

public class OP_TwitterSetView : MonoBehaviour
{
	public delegate void Callback( int _result, string _username, string _password );
	private Callback callback;
	
	public LabelButton buttonOK;
	public LabelButton buttonCancel;
	public TextField InputUserName;
	public TextField InputPassword;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private string userName;
	private string password;
	private bool	isPushButton;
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
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		callback = _callback;
		
		isPushButton = false; 
	}
	
	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
	}
	
	public void OnButtonClickOK()
	{
		if( isPushButton ) return;
		isPushButton = true;
		
		CloseWindow();
		
		if( callback != null )
		{
			// userName and password are null if their input handlers never fired during the life
			// of this component.
			callback( 1, userName, password );
		}
	}
	
	public void OnButtonClickCancel()
	{
		if( isPushButton ) return;
		isPushButton = true;
		
		CloseWindow();
		
		if( callback != null )
		{
			callback( 0, userName, password );
		}
	}
	
	public void OnFieldInputUserName()
	{
		userName = InputUserName.Text;
		Debug.Log( "userName:" + userName );
	}
	
	public void OnFieldInputPassword()
	{
		password = InputPassword.Text;
		// Logs only that a password was entered, not its value.
		Debug.Log( "password entered" );
	}
	//==================================================
}
