/*
 * Modal window that lets a user move an account to this device by entering an invitation ID and a
 * password. OpendWindow makes sure text resources are loaded, clears both fields, adds a screen
 * mask and activates the window. OnButtonClickOK validates the input, hashes the password and
 * sends a change_user_terminal request. changeUserTerminalCallback turns the response's
 * result_code into a success or error dialog. Dismissing either dialog, or pressing Cancel, goes
 * through CloseWindow, which hides the window and fires the stored callback with 0. isPushButton
 * blocks repeated taps from the first accepted tap until the next OpendWindow.
 */
using UnityEngine;
using System;
using System.Text;

/**
 * 招待IDを入力してアカウントを固定するかどうか選択する画面のクラス
 */
public class Login_DeviceChangeView : MonoBehaviour
{
	/// <summary>
	/// The result passed to this callback is always 0, whatever the outcome, because CloseWindow is
	/// its only caller.
	/// </summary>
	public delegate void Callback( int _result );

    private Callback	callback;

    public  GameObject  prefabScreenMask;
    private GameObject  objectScreenMask;

    public  TextField   inputField;
    public  TextField   inputField2;

    private string      inputStr = string.Empty;
    private string      inputStr2 = string.Empty;

    /// <summary>
    /// Set once Cancel is tapped or OK passes validation. Only OpendWindow clears it, so later taps
    /// on either button are ignored while a request is in flight.
    /// </summary>
    private bool        isPushButton;

    private	void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }
    
    // Update is called once per frame
    private void Update()
    {
    }

    public void OpendWindow(Callback _callback)
    {
		//	テキスト情報チェック
        string	text = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_ERROR_INTERVAL_FOR_LOGIN");
        // An empty result, or the key echoed back, is treated as a missing entry, and local text
        // resources are set up. The second key is checked only when the first one resolves.
        if ( string.IsNullOrEmpty(text) || text == "C_DIALOG_MESSAGE_DEVICE_CHANGE_ERROR_INTERVAL_FOR_LOGIN" )
        {
		    Debug.Log("text resource local setup");
            TextDataManager.Instance.LocalSetup();
        }
        else
        {
            text = TextDataManager.Change("NX_REGION_SELECTION_MESSAGE1");
            if (string.IsNullOrEmpty(text) || text.Equals("NX_REGION_SELECTION_MESSAGE1"))
            {
                Debug.Log("text resource local setup");
                TextDataManager.Instance.LocalSetup();
            }
        }

        // Clears both the on-screen fields and the cached strings, so input from an earlier
        // opening does not reappear.
        inputStr = string.Empty;
        inputField.Text = inputStr;
        
        inputStr2 = string.Empty;
        inputField2.Text = inputStr2;

        // The mask is parented to this window. CloseWindow destroys it and also repeats the two
        // activation calls below with false.
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        objectScreenMask.transform.position = transform.position;

        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

        callback = _callback;
        isPushButton = false;
    }

    public void CloseWindow()
    {
        Destroy(objectScreenMask);

        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);

		if( callback != null )
		{
			callback( 0 );
		}
    }

    /// <summary>
    /// Returns true only when the string holds at least one ASCII lowercase letter, one uppercase
    /// letter and one digit; other characters are ignored. For example, "Abc1" gives true and
    /// "abc1" gives false.
    /// </summary>
    private bool isEnablePassword(string strPassword)
    {
        bool bSmall = false;
        bool bLarge = false;
        bool bNumber = false;

        for( int i = 0 ; i < strPassword.Length ; ++i )
        {
            if( 'a' <= strPassword[i] && strPassword[i] <= 'z' )
            {
                bSmall = true;
            }
            else if( 'A' <= strPassword[i] && strPassword[i] <= 'Z' )
            {
                bLarge = true;
            }
            else if( '0' <= strPassword[i] && strPassword[i] <= '9' )
            {
                bNumber = true;
            }
        }

        bool bEnable = (bSmall && bLarge && bNumber) ? true : false;

        return bEnable;
    }

    /// <summary>
    /// Returns true if any character lies outside ASCII letters and digits, so "ab-1" is invalid.
    /// An empty string returns false.
    /// </summary>
    private bool isInvalidWord( string strPassword )
    {
        bool result = false;

        for( int i = 0; i < strPassword.Length; ++i )
        {
            if(!( 'a' <= strPassword[i] && strPassword[i] <= 'z' ||
                    'A' <= strPassword[i] && strPassword[i] <= 'Z' ||
                    '0' <= strPassword[i] && strPassword[i] <= '9' ))
            {
                result = true;
            }
        }

        return result;
    }

    public void OnButtonClickOK()
    {
        if (isPushButton)
        {
            return;
        }

        DialogManager dialog = DialogManager.Instance;

        string  inputStr = inputField.Text;

        // Each validation failure shows a warning and returns before isPushButton is set, so the
        // user can correct the input and press OK again.
        if (string.IsNullOrEmpty(inputStr))
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_INVITE_NO_INPUT_FOR_LOGIN"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);

            return;
        }

        string inputStr2 = inputField2.Text;
        if (string.IsNullOrEmpty(inputStr2))
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_NO_INPUT_FOR_LOGIN"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
            
            return;
        }
        if (isInvalidWord(inputStr2))
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_INVALID_FOR_LOGIN"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);

            return;
        }

        isPushButton = true;

        string	ENCODE_HASH = "YOUR_PASSWORD_SALT";

        // The password is not sent as typed. A fixed suffix is appended, the UTF-8 bytes are
        // hashed with SHA-256, and the digest is sent as a hex string.
        byte[]  passwordSrc = System.Text.Encoding.UTF8.GetBytes(inputStr2 + ENCODE_HASH);
        byte[]  passwordDst = Utility.CalcSha256(passwordSrc);
        string  strPassword = Utility.BytesToHexString(passwordDst);

        NetManager.WWWParam param = new NetManager.WWWParam();
        
        param.strApiName = "change_user_terminal";
        param.pList.Add(new NetManager.KeyValue("uuid", NetworkManager.Instance.Uiid));
        param.pList.Add(new NetManager.KeyValue("invitation_id", inputStr));
        param.pList.Add(new NetManager.KeyValue("password", strPassword));
        param.callback = changeUserTerminalCallback;

        NetManager.getInstance().connect(param);
    }

    /// <summary>
    /// nErrorID is checked first. A non-zero value leaves errorCode at 1, which falls to the
    /// default connection-error message. On success, result_code 0 shows when the next change
    /// becomes possible, and codes 314 and 315 compute a time from the message field.
    /// </summary>
    public void changeUserTerminalCallback( int nErrorID, string strText )
    {
        Debug.Log("nErrorID = " + nErrorID.ToString());
        Debug.Log("strText = " + strText);

        bool    bResult = false;
        long    errorCode = 1;
        string  secondMessage = string.Empty;

        if (nErrorID == 0)
        {
            errorCode = JsonUtility.getLongValue( strText, "result_code" );
            if (errorCode == 0)
            {
                string  strDate = JsonUtility.getStringValue(strText, "terminal_changed_at");
                
                // Next allowed change = terminal_changed_at + TERMINAL_CHANGE_BAN_SEC. For
                // example, a change at 10:00 with 86400 seconds is shown as the next day at 10:00,
                // using year, month, day, hour and minute.
                DateTime    date = DateTime.Parse(strDate);

                int    unbanSec = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("TERMINAL_CHANGE_BAN_SEC").intValue;
                date = date.AddSeconds(unbanSec);

                secondMessage = string.Format(TextDataManager.Change("C_DEVICE_CHANGE_WARNING_MESSAGE_FOR_LOGIN"), date.Year, date.Month, date.Day, date.Hour, date.Minute);

                bResult = true;
            }
            else if (errorCode == 314)
            {
                string  strDate = JsonUtility.getStringValue(strText, "message");
                DateTime    date = DateTime.Parse(strDate);

                // The server time is shifted by the TimeSpan saved under TIME_DIFFERENCE in
                // PlayerPrefs. That key must hold a string TimeSpan.Parse accepts, or the parse
                // throws.
                DateTime    timeDifference = date.Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));

                int    unbanSec = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("TERMINAL_CHANGE_BAN_SEC").intValue;
                timeDifference = timeDifference.AddSeconds(unbanSec);

                secondMessage = string.Format(TextDataManager.Change("C_DEVICE_CHANGE_WARNING_MESSAGE_FOR_LOGIN"), timeDifference.Year, timeDifference.Month, timeDifference.Day, timeDifference.Hour, timeDifference.Minute);
            }
            else if (errorCode == 315)
            {
                string  strDate = JsonUtility.getStringValue(strText, "message");
                DateTime    date = DateTime.Parse(strDate);

                DateTime    timeDifference = date.Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));

                // Same calculation as for 314, but it waits out PASSWORD_BAN_SEC instead of the
                // terminal-change ban.
                int    unbanSec = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PASSWORD_BAN_SEC").intValue;
                timeDifference = timeDifference.AddSeconds(unbanSec);

                secondMessage = string.Format(TextDataManager.Change("C_DEVICE_CHANGE_WARNING_MESSAGE_FOR_LOGIN"), timeDifference.Year, timeDifference.Month, timeDifference.Day, timeDifference.Hour, timeDifference.Minute);
            }
        }

        DialogManager dialogManager = DialogManager.Instance;
        // Only result_code 0 sets bResult. Success uses the app-style warning dialog, and every
        // failure uses the system error dialog.
        if (bResult)
        {
            string strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_SUCCESS_FOR_LOGIN");
            strMessage += "\n";
            strMessage += secondMessage;
            dialogManager.CallAppliDialog(strMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, changeUserTerminalSuccessDialogCallback);
        }
        else
        {
            string strMessage = string.Empty;
            // Codes 314 and 315 append the time computed above. Unknown codes and transport
            // failures (errorCode 1) show the generic connection error.
            switch (errorCode)
            {
                case 311:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_DISABLE_FOR_LOGIN");
                    break;

                case 312:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_DOUBLE_ACCOUNT_FOR_LOGIN");
                    break;

                case 313:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_NO_REGIST_FOR_LOGIN");
                    break;

                case 314:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_ERROR_INTERVAL_FOR_LOGIN");
                    strMessage += "\n";
                    strMessage += secondMessage;
                    break;

                case 315:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_DEVICE_CHANGE_ERROR_FOR_LOGIN");
                    strMessage += "\n";
                    strMessage += secondMessage;
                    break;

                case 316:
                    strMessage = TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_ERROR_FOR_LOGIN");
                    break;

                case 6:
                    strMessage = TextDataManager.Change("C_DEVICE_CHANGE_INVITE_ERROR_FOR_LOGIN");
                    break;

				case 317:
					strMessage = TextDataManager.Change ("C_DEVICE_CHANGE_LOGIN_BLACK_LIST_ERROR_FOR_LOGIN");
					break;

                default:
                    strMessage = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_CONNECT_FOR_LOGIN");
                    break;
            }

            dialogManager.CallSystemDialog(strMessage, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, changeUserTerminalErrorDialogCallback);
        }
    }

    /// <summary>
    /// Both result dialogs end the same way, so the window's callback cannot tell success from
    /// failure.
    /// </summary>
    private void changeUserTerminalSuccessDialogCallback( Dialog _dialog, int _result )
    {
        CloseWindow();
    }

    private void changeUserTerminalErrorDialogCallback( Dialog _dialog, int _result )
    {
        CloseWindow();
    }

    /// <summary>
    /// Cancel closes the window without sending any request.
    /// </summary>
    public void OnButtonClickCancel()
    {
        if (isPushButton)
        {
            return;
        }

        isPushButton = true;

        CloseWindow();
    }
}
