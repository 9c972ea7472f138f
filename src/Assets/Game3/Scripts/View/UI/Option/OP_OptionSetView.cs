/*
 * Option window that toggles background music and sound effects and switches the target frame rate
 * between 60 and 30, saving each change through SaveDataManager. OpendWindow routes the back key
 * to cancel, reads the saved frame rate into Frame and labels every button. Each toggle updates
 * the setting, its label and the save data. CloseWindow hides the window and reports 0 once per
 * open. isPushButton is held during each toggle, and after closing it stays set, so toggles are
 * ignored until the next open.
 */
using UnityEngine;

public class OP_OptionSetView : MonoBehaviour {
	private const int FPS_60 = 60;
	private const int FPS_30 = 30;
	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( int _result );
	private Callback	callback;
	
	public LabelButtonWrapper		buttonBGM;
	public LabelButtonWrapper		buttonSE;	
	public	GameObject		prefabScreenMask;
	private	GameObject		objectScreenMask;
	
	private bool		isPushButton;
	
	public LabelButton	pFrameButton;
	public Label pFrameLabel;
	//------------------------------------------------------------------------
	public int Frame = FPS_60;
	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// An empty frame label is refilled from the saved frame rate on each frame until it has
		// text.
		if(pFrameButton.view.text == string.Empty)
		{
			Frame = SaveDataManager.Data.frame_rate;
			SetUpFrameButton();
			Debug.Log("<color=red>Change</color>");
		}
	}
	
	/// <summary>
	/// Each label shows the current state, for example "BGM: ON" while music is enabled.
	/// </summary>
	private void SetupButton() {
		string str = string.Empty;
		
		//BGM
		str = "BGM: ";
		if ( Sound.EnableBgm == true ) {
			str += "ON";
		} else {
			str += "OFF";
		}
		buttonBGM.text = str;
		buttonBGM.UpdatePart();
		
		//SE
		str = "SE: ";
		if ( Sound.EnableSe == true ) {
			str += "ON";
		} else {
			str += "OFF";
		}
		buttonSE.text = str;
		buttonSE.UpdatePart();
	}
	
	/// <summary>
	/// 窓を開く.
	/// </summary>
	/// <param name="_callback">コールバック関数.</param>
	public void OpendWindow( Callback _callback ) {
		
		EscapeHandler.Instance.Push( OnButtonClickCancel );
		
		//暗幕
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;
		
        //窓を開く
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);
	

		Frame = SaveDataManager.Data.frame_rate;
		Debug.Log("<color=red> Frame = </color>" + Frame);
		SetupWindow();
		
		//コールバック
		callback = _callback;
		
		//ボタンフラグ
		isPushButton = false;
	}
	
	/// <summary>
	/// 窓を閉じる.
	/// </summary>
	public void CloseWindow() {
		
		// Removing the handler and playing the click sound both happen before the guard. A
		// repeated close therefore still plays the sound but does not hide the window or call back
		// again.
		EscapeHandler.Instance.RemoveIfContain( OnButtonClickCancel );
		
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		
		if( isPushButton ) { return; }
		isPushButton = true;
		
        //窓を閉じる
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
		
		//コールバック(キャンセル)
		if ( callback != null ) {
			callback( 0 );
		}
	}
	
	private void SetupWindow() {
		SetupButton();	//オプションボタンの設定
		SetUpFrameButton();
	}
	
	public void OnButtonClickBGM() {
		if ( isPushButton == true ) { return; }
		isPushButton = true;
		
		Sound.EnableBgm = !(Sound.EnableBgm);
		
		
		SetupButton();
		
		SaveDataManager.Data.soundBgmEnable = Sound.EnableBgm;
		SaveDataManager.Save();

		// While in game, the default BGM is played again after the toggle.
		if( GameStateManager.IsInGame )
		{
			Sound.PlayBgm( GameStateManager.DEFAULT_BGM_PLAY );
		}

		isPushButton = false;
		Debug.Log("OnButtonClickBGM_Option:" + Sound.EnableBgm);
	}
	
	public void OnButtonClickSE() {
		if ( isPushButton == true ) { return; }
		isPushButton = true;
		
		Sound.EnableSe = !(Sound.EnableSe);

		SetupButton();
		
		SaveDataManager.Data.soundSeEnable = Sound.EnableSe;
		SaveDataManager.Save();
	
		isPushButton = false; 
		Debug.Log("OnButtonClickSE_Option:" + Sound.EnableSe);
	}
	
	public void OnButtonClickCancel() {
		CloseWindow();
	}

	/// <summary>
	/// フレームレート切替
	/// </summary>
	
	public void OnButtonClickFrameRate(){
		if ( isPushButton == true ) { return; }
		isPushButton = true;
		
		// The choice reads Application.targetFrameRate, not Frame: 60 switches to 30, and any
		// other value, such as 30, switches to 60.
		if(Application.targetFrameRate == FPS_60)
		{
			Frame = FPS_30;
		}
		else
		{
			Frame = FPS_60;
		}
		
		SetUpFrameButton();
		
		// The new rate is applied immediately and saved, so OpendWindow and Update read it back
		// from save data later.
		Application.targetFrameRate = Frame;
		SaveDataManager.Data.frame_rate = Frame;
		SaveDataManager.Save();
		
		isPushButton = false;
		Debug.Log("<color=red>FrameRate = </color>" + Application.targetFrameRate);
	}

	private void SetUpFrameButton(){
		
		// Any Frame value other than 30 gets the 60 FPS label.
		if( Frame == FPS_30 ){
			pFrameButton.view.Text = TextDataManager.Change( "C_OPTION_LABEL_30FPS" );
		}
		else
		{
			pFrameButton.view.Text = TextDataManager.Change( "C_OPTION_LABEL_60FPS" );
		}
	}

}
