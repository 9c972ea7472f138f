/*
 * Collects an account password, checks it locally, saves it to the server through the
 * save_user_password API and shows the outcome in a dialog. OpendWindow shows a screen mask and
 * the window, routes the back key to cancel, fills the invite ID label and stores the caller's
 * callback. OnButtonClickOK validates the input and starts the request, and
 * saveUserPasswordCallback turns the reply into a success or error dialog. Dismissing either
 * dialog closes the window. isPushButton is shared by OK and Cancel, so once a request is sent or
 * cancel is pressed, further presses do nothing until the window is opened again.
 */
using System;
using UnityEngine;

public class OP_DeviceChangeView : MonoBehaviour {

	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( int _result );
	/// <summary>
	/// Set by OpendWindow. CloseWindow invokes it with 0 on every close path, including after a
	/// successful save.
	/// </summary>
	private Callback	callback;
	
	public	GameObject		prefabScreenMask;
	/// <summary>
	/// A fresh instance of prefabScreenMask is created on each open and destroyed on close.
	/// </summary>
	private	GameObject		objectScreenMask;

	public	TextField		inputField;

	/// <summary>
	/// Set true once a password passes every local check or when cancel is pressed. Only
	/// OpendWindow clears it.
	/// </summary>
	private bool		isPushButton;

	private string		inputStr = string.Empty;
	/// <summary>
	/// Password last sent to the server, shown at the top of the success dialog.
	/// </summary>
	private string	m_strPassword = string.Empty;
	//------------------------------------------------------------------------
	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// 窓を開く
	/// </summary>
	/// <param name="_callback"></param>
	public void OpendWindow( Callback _callback ) {
		
		// While the window is open the back key runs OnButtonClickCancel. CloseWindow removes the
		// same handler.
		EscapeHandler.Instance.Push( OnButtonClickCancel );
		
		// The field is cleared on every open, so earlier input never carries over.
		inputStr = string.Empty;
		inputField.Text = inputStr;
		
		//暗幕
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;
		objectScreenMask.transform.position = transform.position;
		
        //窓を開く
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

		// 現在の招待IDをセットする
		GameObject findObj = GameObject.Find("Label_InviteValue");

		// The label is looked up by name across the scene. If the object, its Label or a non-empty
		// invitation ID is missing, the label keeps whatever text it had.
		if (findObj != null)
		{
			Label l = findObj.GetComponent<Label>();
			if (l != null)
			{
				UserData userdata = GameStateManager.UserData.Value;
				if (userdata != null && string.IsNullOrEmpty(userdata.invitation_id) == false)
				{
					l.text = userdata.invitation_id;
				}
			}
		}
		
		//コールバック
		callback = _callback;
		//ボタンフラグ
		isPushButton = false;
	}
	
	/// <summary>
	/// 窓を閉じる.
	/// </summary>
	public void CloseWindow() {
		EscapeHandler.Instance.RemoveIfContain(OnButtonClickCancel);
		
		//暗幕
		Destroy( objectScreenMask );
		
        //窓を閉じる
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
		
		//コールバック(キャンセル)
		if ( callback != null ) {
			callback( 0 );
		}
	}

	///  <summary>
	/// パスワードの有効確認
	/// </summary>
	/// <param name="strPassword">確認するパスワード</param>
	/// <returns></returns>
	private bool isEnablePassword(string strPassword)
	{
		// Each flag records whether at least one character of that ASCII class was seen.
		// Characters outside all three classes are ignored here and rejected later by
		// isInvalidWord.
		bool bLower	= false;
		bool bUpper	= false;
		bool bNum	= false;


		for( int nWordCount = 0; nWordCount < strPassword.Length; nWordCount++ )
		{
			//小文字
			if( ( 'a' <= strPassword[nWordCount] )	&&
				( strPassword[nWordCount] <= 'z' ) )
			{
				bLower	= true;
			}
			//大文字
			else if( ( 'A' <= strPassword[nWordCount] )	&&
					 ( strPassword[nWordCount] <= 'Z' ) )
			{
				bUpper	= true;
			}
			//数字
			else if( ( '0' <= strPassword[nWordCount] )	&&
					 ( strPassword[nWordCount] <= '9' ) )
			{
				bNum	= true;
			}
		}

		// Example: "abcdefg1" has a lowercase letter and a digit but no uppercase letter, so this
		// returns false.
		return( bLower && bUpper && bNum ) ? true : false;
	}

	/// <summary>
	/// 不適切な言葉か確認
	/// </summary>
	/// <param name="strPassword">確認するパスワード</param>
	/// <returns></returns>
	bool isInvalidWord( string strPassword )
	{
		// Becomes true on the first character that is not an ASCII letter or digit and stays true.
		// A string made only of letters and digits returns false.
		bool bInvalid	= false;


		for( int nWordCount = 0; nWordCount < strPassword.Length; nWordCount++ )
		{
			//小文字
			if( ( ( 'a' <= strPassword[nWordCount] ) &&	( strPassword[nWordCount] <= 'z' ) ) ||
				( ( 'A' <= strPassword[nWordCount] ) &&	( strPassword[nWordCount] <= 'Z' ) ) ||
				( ( '0' <= strPassword[nWordCount] ) &&	( strPassword[nWordCount] <= '9' ) ) )
			{
				continue;
			}
		    else
			{
				bInvalid	= true;
			}
		}

		return ( bInvalid );
	}

	public void OnButtonClickOK()
	{
		// Ignores OK once a request has been sent or cancel has been pressed.
		if( isPushButton ) { return; }

		DialogManager dm =DialogManager.Instance;

		string password = inputField.Text;


		if( string.IsNullOrEmpty( password ) )
		{
			dm.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_NO_INPUT" ),
										SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok, null, 0f );
			return;
		}

		// Bounds are inclusive: 8 and 16 characters pass, while 7 or 17 fail. The checks run in
		// this order, so the user sees only the first failing warning.
		if( ( password.Length < 8 ) || ( 16 < password.Length ) )
		{
			dm.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_LENGTH" ),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok, null, 0f );
			return;
		}


		// パスワードが使用可能か調べる
		if( isEnablePassword( password ) == false )
		{
			dm.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_SHORTAGE" ),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok, null, 0f );
				return;
		}
		
		// 不適切な言葉か調べる
		if( isInvalidWord( password ) )
		{
			dm.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_INVALID" ),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok, null, 0f );
			return;
		}

		// Set only after all checks pass, so after any warning dialog the user can correct the
		// input and press OK again.
		isPushButton = true;

		
		// パスワードの保存処理
		NetManager.WWWParam param = new NetManager.WWWParam();
		
		param.strApiName = "save_user_password";
		param.pList.Add(new NetManager.KeyValue("password",password));
		param.callback = new NetManager.NetCallback(this.saveUserPasswordCallback);
		// The reply arrives in saveUserPasswordCallback with a transport error ID and the response
		// text.
		NetManager.getInstance().connect( param );

		// Kept so the success dialog can show the password that was sent.
		m_strPassword = password;
	}
	
	// コールバック
	public void saveUserPasswordCallback(int nErrorID,string strText)
	{
		Debug.Log("nErrorID = " + nErrorID);
		Debug.Log("strText = " + strText);

		// The defaults describe failure, so a transport error or any result code not listed below
		// shows the generic connection error.
		bool bSucceeds		= false;
		long nResultCode	= (long)ResultCode.REQUEST_RESULT_CODE_FAILED;
		string strDialog	= TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_CONNECT" );


		// 通信成功
		if( nErrorID == 0 )
		{
			// JSON解析
			nResultCode	= JsonUtility.getLongValue(strText, "result_code");
			// Both SUCCESS and SKIP count as a saved password.
			switch ((ResultCode)nResultCode)
			{
				// ユーザーアカウントパスワードを保存成功
				case ResultCode.REQUEST_RESULT_CODE_SUCCESS:
				case ResultCode.REQUEST_RESULT_CODE_SKIP:
				{
					bSucceeds	= true;
				}	break;
			
				//ユーザーアカウントパスワードを保存失敗( 機種変更制限中 )
				case ResultCode.REQUEST_RESULT_CODE_NEW_USER_ERROR:
				{
					// The server message holds a date and time string. The TIME_DIFFERENCE
					// preference is parsed as a TimeSpan and added to it, then
					// TERMINAL_CHANGE_BAN_SEC seconds are added. A ban of 86400 seconds, for
					// example, shows a time one day after the adjusted server time. A value that
					// does not parse throws a FormatException.
					string strMessage	= JsonUtility.getStringValue(strText, "message");
					DateTime sDateMessage	= DateTime.Parse( strMessage ).Add( TimeSpan.Parse( PlayerPrefs.GetString( "TIME_DIFFERENCE" ) ) );
					
					int nChangeBanSecond	= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "TERMINAL_CHANGE_BAN_SEC" ).intValue;
					sDateMessage	= sDateMessage.AddSeconds( nChangeBanSecond );
					
					strDialog	= string.Format( TextDataManager.Change( "C_DEVICE_CHANGE_NEW_USER_ERROR_MESSAGE" ),
												sDateMessage.Year,
												sDateMessage.Month,
												sDateMessage.Day,
												sDateMessage.Hour,
												sDateMessage.Minute );

				}	break;
			
				//ユーザーアカウントパスワードを保存失敗( チェック対象端末ブラックリスト )
				case ResultCode.REQUEST_TISET_CHECK_TARGET_TERMINAL_BLACK_LIST:
				{
					// A blacklisted terminal gets its own message in place of the generic one.
					strDialog	= TextDataManager.Change( "C_DEVICE_CHANGE_OPTION_BLACK_LIST_ERROR" );
				}	break;
			}
		}

		DialogManager dm =DialogManager.Instance;

		// Only success uses the app dialog; failures use the system dialog with the error
		// appearance. Both dialog callbacks close the window.
		if( bSucceeds )
		{
			//　ユーザーアカウントパスワードを保存成功( 新規保存、更新成功 )
			//  有効な期限を取得
			DateTime vaildDate = System.DateTime.Now;
			
			string cvsParamName	= "PASSWORD_VALID_SEC";
			int validSec = 0;
			// Without a PASSWORD_VALID_SEC constant, validSec stays 0 and the displayed expiry is
			// the current local time.
			if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId(cvsParamName) == true)
			{
				validSec =  DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PASSWORD_VALID_SEC").intValue;
				Debug.LogWarning( string.Format( "PASSWORD_VALID_SEC:{0}", validSec ) );
			}
			
			// For example, a validSec of 3600 shows an expiry one hour from now, formatted as
			// year, month, day, hour and minute.
			vaildDate = vaildDate.AddSeconds(validSec);
			
			// 成功ダイアログ
			dm.CallAppliDialog( m_strPassword +
								"\n" +
								string.Format( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_REGIST" ),
											   vaildDate.Year,
											   vaildDate.Month,
											   vaildDate.Day,
											   vaildDate.Hour,
											   vaildDate.Minute ),
								SystemDialog.AppearanceType.Warning,
								SystemDialog.ButtonType.Ok, saveSuccessDialogCallback );
		}
		else
		{
			//　ユーザーアカウントパスワードを保存失敗
			dm.CallSystemDialog( strDialog, SystemDialog.AppearanceType.Error,
								 SystemDialog.ButtonType.Ok, saveErrorDialogCallback );
		}
	}


	// 成功ダイアログのコールバック
	private void saveSuccessDialogCallback(Dialog _dialog, int _result)
	{
		CloseWindow();
	}


	// 失敗ダイアログのコールバック
	private void saveErrorDialogCallback(Dialog _dialog, int _result)
	{
		CloseWindow();
	}

	public void OnButtonClickCancel()
	{
		// Cancel is ignored while a save request is pending, so the window stays open until the
		// result dialog is dismissed.
		if( isPushButton ) { return; }
		isPushButton = true;

		CloseWindow();
	}
}
