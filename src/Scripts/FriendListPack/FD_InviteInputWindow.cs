/*
 * A modal window where the user types an invitation ID and sends it to the server. OpenWindow
 * registers the back-key handler, clears the field, adds a screen mask, shows the window and
 * stores the callback; CloseWindow undoes these steps and then calls the callback. OnClickOKButton
 * sends a MessageInvite, and CallbackInviteMessage shows the outcome in a dialog. The window
 * closes only after the success dialog is dismissed. isPushButton blocks repeated OK and cancel
 * presses while a request is pending.
 */
using UnityEngine;

public class FD_InviteInputWindow : MonoBehaviour
{
	//private Callback callback
	private Callback callback = null;
	
	//public delegate void Callback(int _result);
	public delegate void Callback(int _result);
	
	//public GameObject prefabScreenMask
	public GameObject prefabScreenMask;
	
	//private GameObject objectScreenMask
	private GameObject objectScreenMask;
	
	//public TextField inputField
	public TextField inputField;
	
	//private bool isPushButton
	private bool isPushButton = false;
	
	//private string inputStr
	private string inputStr = string.Empty;
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	void Update()
	{
	}
		
	public void OpenWindow(Callback _callback)
	{
		// Routes the back key to OnClickCancelButton while the window is open. CloseWindow removes
		// it with a freshly built delegate, which matches because delegates with the same target
		// and method compare equal.
		EscapeHandler.Instance.Push(
			new EscapeHandler.Callback(
				OnClickCancelButton
				)
			);
		// 入力リセット
		inputStr = string.Empty;
		inputField.Text = inputStr;
		
		objectScreenMask = Instantiate(this.prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = this.transform;
		
		GameStateManager.DeactivateChildren(this.gameObject, true);
		
		this.gameObject.SetActiveRecursively(true);
		
		callback = _callback;
		
		isPushButton = false;
	}
	
	public void CloseWindow(int _result)
	{
		EscapeHandler.Instance.RemoveIfContain(
			new EscapeHandler.Callback(
				OnClickCancelButton
			)
		);
		
		Destroy(this.objectScreenMask);
		
		GameStateManager.DeactivateChildren(this.gameObject, false);
		
		this.gameObject.SetActiveRecursively(false);
		
		// Both the success path and cancel pass 0 here.
		if (callback != null)
		{
			callback(_result);
		}
	}
	
	public void OnClickOKButton()
	{
		if(isPushButton)
		{
			return;
		}
		string inputStr = inputField.Text;
		if(string.IsNullOrEmpty(inputStr))
		{			
			// エラー
			DialogManager dialog_manager = DialogManager.Instance;
			dialog_manager.CallAppliDialog(TextDataManager.Change("C_OPTION_WARNNING_INVITE_INPUT"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				null);
			return;
		}
		
		// Set before sending, so further OK or cancel presses are ignored until
		// CallbackInviteMessage clears it.
		isPushButton = true;
		new Network.MessageInvite( 
			new Network.Message.Callback( CallbackInviteMessage), inputStr).Send();
	
	}//OnClickOKButton()
	
	private bool CallbackInviteMessage(Network.Message _message)
	{
		DialogManager dialog_manager = DialogManager.Instance;
		
		string alert;
		SystemDialog.AppearanceType dlg_type = SystemDialog.AppearanceType.Infomation;
		Network.MessageInvite mes = (Network.MessageInvite)_message;
		// Not-found, already-inviting and bonus-already-received failures become warning dialogs.
		// Any other failure only clears isPushButton and returns false, with no dialog.
		if (!mes.IsSuccess)
		{
			string restr = null;
			if (mes.IsNotFound)
			{
				restr = "C_OPTION_ERROR_INVITATION_ID_NOT_FOUND";
			}
			else if (mes.IsAlreadyInviting || mes.IsBonusAlreadyReceived)
			{
				restr = "C_OPTION_ERROR_ALREADY_INVITING";
			}
			else
			{
				isPushButton = false;
				return false;
			}
			alert = TextDataManager.Change(restr);
			dlg_type = SystemDialog.AppearanceType.Warning;
		}
		else
		{
			// On success, the returned user data refreshes the cached user and the invited-friend
			// and inbox counts.
			if( mes.MyData != null ){
				GameStateManager.UserData.UpdateData(mes.MyData);
				GameStateManager.SetInvitedNum( mes.MyData.friend_invited_count );
				GameStateManager.SetInboxNum( mes.MyData.user_box_cnt );
			}
			
			alert = TextDataManager.Change("C_OPTION_SUCCESS_INVITING");
		}
		
		Dialog.Callback callDialog = null;
		// Only the success dialog gets CallBackSuccess. So the window closes after that dialog is
		// confirmed, and stays open after a warning for another attempt.
		if(mes.IsSuccess)
		{
			callDialog = CallBackSuccess;
		}
		
		dialog_manager.CallAppliDialog(alert,
			dlg_type,
			SystemDialog.ButtonType.Ok,
			callDialog);
		
		isPushButton = false;
		return true;
		
	}// CallbackInviteMessage()
	
	
	//void CallBackSuccess(Dialog _dialog, int _result)
	void CallBackSuccess(Dialog _dialog, int _result)
	{
		CloseWindow(0);
	}
	
	//public void OnClickCancelButton()
	public void OnClickCancelButton()
	{
		// Ignored while an invite request is pending.
		if(isPushButton)
		{
			return;
		}
		
		isPushButton = true;
			
		CloseWindow(0);
	}
}
