/*
 * Lets the player pick an area, then a hometown in that area, and submits a hometown switch
 * request. Start looks up the area of the current hometownId, selects it, fills the town list for
 * that area and reselects the town. Changing the area refills the town list and clears the
 * selected town to 0; changing the town stores its ID. OnClickSubmitButton sends
 * MessageRequestSwitchHometown unless no town is chosen. A successful reply shows a dialog whose
 * dismissal closes the window, while a failed reply only re-enables the buttons.
 */
using UnityEngine;

using Network;


/// <summary>
/// ホームタウン切替申請ウィンドウ
/// </summary>
public class OP_HometownSwitcherWindow :MonoBehaviour
{
	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( int _result );

	/// <summary>
	/// Receives the value passed to CloseWindow; every caller here passes 0.
	/// </summary>
	private	Callback	callback;
	
	public	GameObject	prefabScreenMask;
	private	GameObject	objectScreenMask;
	
	// 押下フラグ
	private bool		isPressedButton;

	// 選択エリア
	public	Choice		areaChoice;
	// 選択ホームタウン
	public	Choice		townChoice;
	
	// 選択中のホームタウンID
	private int			hometownId;
	// 選択中のエリアID
	private int			areaId;
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 開始処理
	/// </summary>
	public void Start()
	{
		// エリア取得
		areaId = 0;
		
		// With no hometown, the area stays 0.
		if (hometownId != (int)HometownIdentifier.NONE)
		{
			areaId	=
				DataBase.ManagerBase<HometownDataManager, HometownData>.Get(hometownId).area_id;
		}
		
		
		// データセット
		areaChoice.SetupList();
		// After the area is selected, UpdateTownList clears hometownId and returns the previous
		// value. Assigning that back keeps the original town so it can be reselected below.
		areaChoice.SetSelectedItemWithData(areaId);
		
		// エリアに紐づくタウン取得
		hometownId = UpdateTownList();
		
		// タウンの選択
		townChoice.SetSelectedItemWithData(hometownId);
	}
	
	/// <summary>
	/// 窓を開く
	/// </summary>
	/// <param name="_callback"></param>
	public void OpenWindow(Callback _callback)
	{
		// 画面マスク
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;
		
        // 窓を開く
		gameObject.SetActive(true);
		
		// コールバック
		callback = _callback;
		
		// ボタンフラグ
		isPressedButton = false;
	}
	
	/// <summary>
	/// 窓を閉じる
	/// </summary>
	public void CloseWindow(int _result)
	{
		// 画面マスク
		Destroy(objectScreenMask);
		
        // 窓を閉じる
		gameObject.SetActive(false);
		
		// コールバック
		if (callback != null)
		{
			callback(_result);
		}
	}
	
	/// <summary>
	/// 送信ボタン
	/// </summary>
	public void OnClickSubmitButton()
	{
		//　ボタンフラグがオンだったらなにもしない
		if(isPressedButton)return ;

		// Set before sending so a second tap cannot send a duplicate request. It is released on a
		// reply or when no town is chosen.
		isPressedButton = true;
		
		
		if (hometownId != (int)HometownIdentifier.NONE)
		{
			// ホームタウン切替え申請
			MessageRequestSwitchHometown	message = new MessageRequestSwitchHometown(CallbackMessage, hometownId);
			message.Send();
		}
		else
		{
			// ボタンフラグオフ
			isPressedButton = false;

			// ホームタウンが選択されていない
			string	message = string.Format(TextDataManager.Change("NX_REQUEST_SWITCH_HOMETOWN_NOT_SELECTED"));
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok);
		}
	}
	
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void OnClickCancelButton()
	{
		// ボタンフラグがオンだったらなにもしない
		if(isPressedButton) return ;
		
		isPressedButton = true;
		
		CloseWindow(0);
	}
	
	// エリア選択変更
	public void OnChoicePanelNameArea()
	{
		// UpdateTownList's returned ID is dropped, which leaves hometownId at 0 until a town is
		// picked from the refreshed list.
		areaId = (int)(areaChoice.list.SelectedItem.Data);
		
		UpdateTownList();
	}
	
	// タウン選択変更
	public void OnChoicePanelNameTown()
	{
		hometownId = (int)(townChoice.list.SelectedItem.Data);

		if (hometownId != (int)HometownIdentifier.NONE)
		{
			HometownData	hometownData;
			// ID選択
			hometownData = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(hometownId);
			// 名称取得
			string			name = hometownData.name;
		}
	}
	
	// エリアに紐づくタウン取得
	private int UpdateTownList()
	{
		// 選択エリアからタウン取得
		CreateClubTownListGenerator	townList = townChoice.list.GetComponent<CreateClubTownListGenerator>();
		// The town list is filtered by areaId, so areaId must be set before this call.
		townList.SetArea(areaId);
		// リフレッシュ
		townChoice.UpdateButton();
		
		// ベース初期化
		int	result	= hometownId;
		hometownId	= 0;

		return result;
	}
	
	/// <summary>
	/// メッセージコールバック
	/// </summary>
	private bool CallbackMessage(Message message)
	{
		// Replies for other commands return false and leave isPressedButton set.
		switch (message.Command)
		{
			// 申請成功
			case Command.RequestSwitchHometown:
				// 申請結果取得
				MessageRequestSwitchHometown	requestMessage	= (MessageRequestSwitchHometown)message;

				// The flag is released on success as well, but the window closes only when the
				// success dialog is dismissed.
				if (requestMessage.IsSuccess)
				{
					// ボタンフラグオフ
					isPressedButton = false;

					// 「申請した」
					string	msg	= string.Format(TextDataManager.Change("NX_REQUEST_SWITCH_HOMETOWN_SUCCESS"));
					DialogManager.Instance.CallAppliDialog(msg, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDialog);
					
					// Returns true only for a successful switch reply.
					return true;
				}
				// ボタンフラグオフ
				isPressedButton = false;
				break;
		}
		
		return false;
	}
	
	/// <summary>
	/// ダイアログコールバック.
	/// </summary>
	/// <param name="_dialog"></param>
	/// <param name="_result"></param>
	private void CallBackDialog(Dialog _dialog, int _result)
	{
		// 窓を閉じる
		CloseWindow(0);
	}
}
