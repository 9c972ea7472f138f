/*
 * Modal window that shows the current region and game server. It also offers an exit that resets
 * the configuration and returns to login. Opening registers the cancel handler with EscapeHandler,
 * and closing removes it again.
 */
using UnityEngine;

public class OP_ServerInfoView : MonoBehaviour
{
	public delegate void Callback( int _result );
	private Callback callback;
	
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	
	public Label		RegionLabel;			// 地域名
	public Label		ServerLabel;			// サーバー名
	
	private bool		isPressedButton;

	//==================================================
	public void OpenWindow( Callback _callback )
	{
		// The back or escape input triggers the same cancel path as the button.
		EscapeHandler.Instance.Push( new EscapeHandler.Callback( OnClickCancelButton) );
		
		// The region name comes from the settings entry indexed by the current locale.
		RegionLabel.Text = Settings.Instance.All[ Settings.Instance.Current.LOCALE ].LOCALE_NAME;
		ServerLabel.Text = Settings.Instance.Current.GAME_SERVER_NAME;
		
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;

		gameObject.SetActive( true );
		callback = _callback;
		isPressedButton = false;

		if( Settings.Instance.ForDevelopment )
		{
			// 運用面のデバッグ情報として、この位置は大人の事情で横にズラしておく
			ServerLabel.transform.parent.localPosition = new Vector3( 200.0f, ServerLabel.transform.parent.localPosition.y, ServerLabel.transform.parent.localPosition.z );
		}
	}
	
	public void CloseWindow( int _result )
	{
		EscapeHandler.Instance.RemoveIfContain( new EscapeHandler.Callback( OnClickCancelButton ) );
		
		Destroy( objectScreenMask );
		
		gameObject.SetActive( false );
		
		if( callback != null )
		{
			callback( _result );
		}
	}
	
	//==================================================
	public void OnClickExitButton()
	{
		// The guard is not cleared here, because the window is left for the login screen.
		if( isPressedButton ) return;
		isPressedButton = true;
		
		Settings.Instance.ResetConfig();
		GameStateManager.GotoLogin();
	}
	
	public void OnClickCancelButton()
	{
		if( isPressedButton ) return;
		isPressedButton = true;
		
		CloseWindow( 0 );
	}
	//==================================================
}
