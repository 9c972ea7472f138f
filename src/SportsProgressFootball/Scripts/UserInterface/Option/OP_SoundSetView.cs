/*
 * Sound option window with two toggle buttons, for BGM and for sound effects. Each toggle flips
 * the global Sound flag, relabels both buttons and saves the choice. isPushButton blocks input
 * from the time CloseWindow sets it until the next OpendWindow.
 */
using UnityEngine;

public class OP_SoundSetView : MonoBehaviour
{
	public delegate void Callback( int _result );
	private Callback callback;
	
	public LabelButtonWrapper buttonBGM;
	public LabelButtonWrapper buttonSE;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	private bool isPushButton;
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
	
	/// <summary>
	/// Labels read "BGM: ON" or "BGM: OFF" and "SE: ON" or "SE: OFF" from the current Sound flags;
	/// UpdatePart applies the new text.
	/// </summary>
	private void SetupButton()
	{
		string		message = string.Empty;
		
		message = "BGM: ";
		if( Sound.EnableBgm )
		{
			message +=  "ON";
		}
		else
		{
			message += "OFF";
		}
		buttonBGM.text = message;
		buttonBGM.UpdatePart();
		
		message = "SE: ";
		if( Sound.EnableSe )
		{
			message += "ON";
		}
		else
		{
			message += "OFF";
		}
		buttonSE.text = message;
		buttonSE.UpdatePart();
	}
	
	public void OpendWindow( Callback _callback )
	{
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		SetupWindow();
		callback = _callback;
		
		isPushButton = false; 
	}
	
	public void CloseWindow()
	{
		// The click sound plays before the guard, so a repeated close still sounds but does
		// nothing else.
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );

		if( isPushButton ) return;
		isPushButton = true;
		
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
		
		if( callback != null )
		{
			callback( 0 );
		}
	}
	
	private void SetupWindow()
	{
		SetupButton();
	}
	
	//==================================================
	public void OnButtonClickBGM()
	{
		// The guard is cleared again at the end of this method, so in practice it only blocks
		// toggling after CloseWindow has set it.
		if( isPushButton ) return;
		isPushButton = true;
		
		Sound.EnableBgm = !Sound.EnableBgm;
		SetupButton();
		SaveDataManager.Data.soundBgmEnable = Sound.EnableBgm;
		SaveDataManager.Save();
		
		// While in game, restarts the default BGM so the toggle takes effect at once.
		if( GameStateManager.IsInGame )
		{
			Sound.PlayBgm( GameStateManager.DEFAULT_BGM_PLAY );
		}
		
		isPushButton = false;
		
		Debug.Log( "OnButtonClickBGM_Option:" + Sound.EnableBgm );
	}
	
	public void OnButtonClickSE()
	{
		if( isPushButton ) return;
		isPushButton = true;
		
		Sound.EnableSe = !Sound.EnableSe;
		SetupButton();
		SaveDataManager.Data.soundSeEnable = Sound.EnableSe;	
		SaveDataManager.Save();
		
		isPushButton = false;
		
		Debug.Log( "OnButtonClickSE_Option:" + Sound.EnableSe );
	}
	
	public void OnButtonClickCancel()
	{
		CloseWindow();
	}
	//==================================================
}
