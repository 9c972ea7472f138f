/*
 * Serial-code entry window: the player picks a campaign from a list whose index 0 is a
 * placeholder, types a serial, and the code is sent to the server. Campaign data is addressed by
 * list index minus one. Update shows an information dialog once after opening if the list holds
 * only the placeholder, and on later frames it toggles the once-only notice. OnButtonClickOK
 * validates the input, builds a description of the reward and sends the request.
 * CallbackSerialMessage turns the reply into a dialog, and only on success does that dialog close
 * the window.
 */
using UnityEngine;

public class OP_SerialInputView : MonoBehaviour
{
	public delegate void Callback( int _result );
	private Callback callback;
	
	public Choice choiceCampaign;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	public TextField inputField;
	/// <summary>
	/// Set while a request is in flight or the window is closing, so OK and Cancel are ignored
	/// until it is cleared.
	/// </summary>
	private bool isPushButton;
	private string inputStr = string.Empty;
	/// <summary>
	/// Reward description built before sending and shown in the success message; it stays empty
	/// when there is nothing to name.
	/// </summary>
	private string strCampaignItem = string.Empty;
	/// <summary>
	/// False after each OpendWindow, so the empty-list check in Update runs once per opening.
	/// </summary>
	private bool isCampaignNothingCheck = false;
	public GameObject pOnryOnce;
	/// <summary>
	/// Campaign list cached at Start; OnryOneText reads it at selected index minus one.
	/// </summary>
	private CampaignData[] pCampai;
	//==================================================
	private void Awake()
	{
	}
	
	private void Start()
	{
		choiceCampaign.SetSelectedItem( 0 );
		pOnryOnce.SetActive( false );
		pCampai = CampaignDataManager.MakeList();
	}
	
	private void Update()
	{
		//キャンペーンのデータが来ていなかったら表示してみる
		if ( !this.isCampaignNothingCheck )
		{
			// A count of 1 or less means only the placeholder entry exists. The dialog's callback
			// closes the window.
			if ( this.choiceCampaign.list.Count <= 1 ) 
			{
				DialogManager _dialogManager = DialogManager.Instance;
				_dialogManager.CallAppliDialog( TextDataManager.Change( "C_CAMPAIGN_NOTHING" ), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback( CallBackInformation ) );
			}
			this.isCampaignNothingCheck = true;
		}
		else 
		{
			OnryOneText();
		}
	}
	
	public void OpendWindow( Callback _callback )
	{
		inputStr = string.Empty;
		inputField.Text = inputStr;
		
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		callback = _callback;
		this.isCampaignNothingCheck = false;
		this.isPushButton = false;
	}
	
	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
	
		if( callback != null )
		{
			callback( 0 );
		}
	}
	
	//==================================================
	public void OnChoicePanelCampaign()
	{
		string		id = (string)choiceCampaign.list.SelectedItem.Data;
		string		name = choiceCampaign.list.SelectedItem.Text;
		
		Debug.LogWarning( "OnChoicePanelCampaign()" );
		Debug.LogWarning( "    CampaignId:" + id );
		Debug.LogWarning( "  CampaignName:" + name );
	}
	
	public void OnButtonClickOK()
	{
		if( isPushButton ) return;
		//キャンペーンリストから「選択してください」が選択されていない場合、警告を表示する
		if( this.choiceCampaign.list.SelectedItem.Index - 1 < 0 ) 
		{
			DialogManager _dialogManager = DialogManager.Instance;
			_dialogManager.CallAppliDialog( TextDataManager.Change( "C_CAMPAIGN_WARNNING_SELECT" ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
			return;
		}

		//キャンペーンリストからシリアル番号の入力が空になっている場合、警告を表示する
		string serial = this.inputField.Text;
		if ( string.IsNullOrEmpty( serial ) ) 
		{
			DialogManager _dialogManager = DialogManager.Instance;
			_dialogManager.CallAppliDialog( TextDataManager.Change( "C_CAMPAIGN_WARNNING_SERIAL_INPUT" ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
			return;
		}

		isPushButton = true;
		strCampaignItem = string.Empty;
		// Rebuilds the campaign list and takes the entry matching the list, one below the list
		// index.
		CampaignData campaign = CampaignDataManager.MakeList()[ choiceCampaign.list.SelectedItem.Index - 1 ];
		// A non-zero item_id names an item reward; otherwise the reward is a footballer. Friend
		// points read as "name 3pt", other items as "namex3", for a count of 3.
		if ( campaign.item_id != 0 )
		{
			ItemData itemData = ItemDataManager.Get( campaign.item_id );
			if ( itemData.category_id == ItemCategoryId.FRIEND_POINT )
			{
				strCampaignItem = itemData.name + " " + campaign.cnt + "pt";
			}
			else 
			{
				strCampaignItem = itemData.name + "x" + campaign.cnt;
			}
		}
		else 
		{
			PcFootballerData fotballerData = PcFootballerDataManager.Get( campaign.footballer_id );
			strCampaignItem = fotballerData.name;
		}
		string			id = (string)choiceCampaign.list.SelectedItem.Data;
		new Network.MessageSerial( new Network.Message.Callback( CallbackSerialMessage ), id, serial ).Send();
	}

	private bool CallbackSerialMessage( Network.Message _message )
	{
		DialogManager _dialogManager = DialogManager.Instance;
		string _message2;
		SystemDialog.AppearanceType _appearance = SystemDialog.AppearanceType.Infomation;
		Network.MessageSerial _messageSerial = (Network.MessageSerial)_message;
		// Each known failure flag picks a warning text key, checked in this order. An unrecognised
		// failure clears the guard and returns false without showing a dialog.
		if ( !_messageSerial.IsSuccess )
		{
			string _errorCode = null;
			if ( _messageSerial.IsDifferSerialId )
			{
				_errorCode = "C_CAMPAIGN_ERROR_SERIAL";
			}
			else if ( _messageSerial.IsOutsidePeriod ) 
			{
				_errorCode = "C_CAMPAIGN_ERROR_OUTSIDE_PERIOD";
			}
			else if ( _messageSerial.IsPerformed ) 
			{
				_errorCode = "C_CAMPAIGN_ERROR_PERFOMED";
			}
			else if ( _messageSerial.IsUsed ) 
			{
				_errorCode = "C_CAMPAIGN_ERROR_USER_ALREADY_USED";
			}
			else 
			{
				this.isPushButton = false;
				return false;
			}
			_appearance = SystemDialog.AppearanceType.Warning;
			_message2 = TextDataManager.Change( _errorCode );
		}
		else
		{
			// On success, refreshes the cached user data and the invite and inbox counts when the
			// reply carries them.
			if ( _messageSerial.MyData != null )
			{
				GameStateManager.UserData.UpdateData( _messageSerial.MyData );
				GameStateManager.SetInvitedNum( _messageSerial.MyData.friend_invited_count );
				GameStateManager.SetInboxNum( _messageSerial.MyData.user_box_cnt );
			}
			_message2 = TextDataManager.Change( "C_CAMPAIGN_SUCCESS" );
			if ( !string.IsNullOrEmpty( this.strCampaignItem ) )
			{
				_message2 = _message2 + "\n" + string.Format( TextDataManager.Change( "C_CAMPAIGN_SUCCESS_ITEM_GET"  ), this.strCampaignItem );
			}
		}
		Dialog.Callback _callback = null;
		// Only a successful reply closes the window when its dialog is dismissed; after an error
		// the window stays open for another try.
		if ( _messageSerial.IsSuccess )
		{
			_callback = new Dialog.Callback( this.CallBackInformation );
		}
		_dialogManager.CallAppliDialog( _message2, _appearance, SystemDialog.ButtonType.Ok, _callback );
		this.isPushButton = false;
		return true;
	}

	private void CallBackInformation( Dialog _dialog, int _result )
	{
		this.CloseWindow();
	}

	public void OnButtonClickCancel()
	{
		if( isPushButton ) return;
		isPushButton = true;
		CloseWindow();
	}
	//==================================================

	//ワンスオンリーのメッセージ表示
	public void OnryOneText()
	{
		// Shows the once-only notice when the chosen campaign has is_multiple_serial of 0, and
		// hides it when that value is non-zero or the placeholder is selected. activeSelf is
		// checked first so SetActive runs only on a change.
		if ( pCampai != null )
		{
			if ( choiceCampaign.list.SelectedItem.Index-1 >= 0 )
			{
				if ( this.pCampai[ this.choiceCampaign.list.SelectedItem.Index-1 ].is_multiple_serial == 0 ) 
				{
					if ( this.pOnryOnce.activeSelf == false ) 
					{
						pOnryOnce.SetActive( true );
					}
				}
				else 
				{
					if ( this.pOnryOnce.activeSelf == true ) 
					{
						pOnryOnce.SetActive( false );
					}
				}
			}
			else 
			{
				if ( this.pOnryOnce.activeSelf == true ) 
				{
					pOnryOnce.SetActive( false );
				}
			}
		}
	}
}
