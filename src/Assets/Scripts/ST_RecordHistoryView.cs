/*
 * Shows the league match history list and opens a user or NPC detail window for a tapped row.
 * ClickHistoryPanel locks input and saves the scroll position. It then either requests the user
 * from the server, with the answer handled in CallbackMessage, or builds NPC data directly. Both
 * paths empty the list, open the detail view and hide the other tabs. When the detail view closes,
 * CallbackCloseDetailedInfoView refills the list from the stored array, scrolls back, shows the
 * tabs and releases the lock.
 */
using System;
using UnityEngine;

public class ST_RecordHistoryView : MonoBehaviour
{
	private LeagueMatchHistory[] dataList;
	
	
	public FD_UserDetailedInfoView	detailedInfoView;
	public ScrollList	historyList;
	public ST_RecordView recordView;		//!< 表示を切り替えるウィンドウ.
	public GameObject line;
	
	public GameObject tabWindowGroup;
	public GameObject tabWindowButtonGroup;
	
	/// <summary>
	/// Input lock taken by ClickHistoryPanel; it is released on a failed request or when the detail
	/// view closes.
	/// </summary>
	private bool isPushButton = false;

	// スクロール位置の記憶.
	private float historyScrollPos = 0;

	
	/// Awake
	void Awake()
	{
	}
	
	/// Start
	void Start()
	{
	}
	
	/// Update
	void Update()
	{
		
	}
	
	// 設定.
	public void SetupView( LeagueMatchHistory[] _data )
	{
		dataList = _data;
		
		UpdateList( dataList );
	}
	
	// 試合履歴リスト更新.
	private void UpdateList( LeagueMatchHistory[] _list )
	{
		ST_HistoryListGenerator listGenerator = (ST_HistoryListGenerator)historyList.GetComponent("ST_HistoryListGenerator");
		
		if( listGenerator != null )
		{
			listGenerator.SetList( _list );
			
			// The saved position is clamped to the range 0 to 1 before scrolling, so a stored 1.2
			// scrolls to 1.
			if(historyScrollPos < 0.0f)
			{
				// しきい値以下は値を補正する.
				historyScrollPos = 0.0f;
			}
			if(historyScrollPos > 1.0f)
			{
				// しきい値以上は値を補正する.
				historyScrollPos = 1.0f;
			}
			historyList.ScrollListTo( historyScrollPos );
		}
	}
	
	// 通信.
	private bool CallbackMessage( Network.Message _message )
	{
		// 失敗.
		if(!_message.IsSuccess)
		{
			// A failed request only releases the lock; the list and tabs stay as they were.
			isPushButton = false;
			return false;
		}
		
		// サーバーから取得したフレンド状態に更新
		Network.MessageGetUser message = (Network.MessageGetUser)_message;
		// 友　達　ス　テ　イ　タ　ス
		FriendData.STATE friendState = (FriendData.STATE)message.FriendStatus;
		
		// Userが来ていない時は更新しないように
		if( friendState == FriendData.STATE.STATUS_NULL) friendState = FriendData.STATE.STATUS_INITIAL;
		
		
		FriendData data = new FriendData( message.UserData, friendState );
		
		detailedInfoView.SetUserData( data );
		
		Debug.Log("FriendState:" + data.FriendState);
		FD_UserDetailedInfoView.VIEW_TYPE viewType = FD_UserDetailedInfoView.VIEW_TYPE.NORMAL;
		// Initial status keeps the NORMAL view. Inviting, invited and friend map to INVITING,
		// PROPOSE and FRIEND, and any other status also falls back to NORMAL.
		switch( data.FriendState )
		{
			case FriendData.STATE.STATUS_INITIAL:
				break;
			case FriendData.STATE.STATUS_INVITING:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.INVITING;
				break;
			case FriendData.STATE.STATUS_INVITED:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.PROPOSE;
				break;
			case FriendData.STATE.STATUS_FRIEND:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.FRIEND;
				break;
			default:
				
				
				Debug.Log("default: " + data.FriendState);
				break;
		}
		
		// リストのポジションをリセット.
		UpdateList( null );
		// The list has already been emptied through UpdateList(null). The detail window now opens
		// and reports its close to CallbackCloseDetailedInfoView.
		detailedInfoView.OpendWindow( viewType, CallbackCloseDetailedInfoView );
		setTabActive( false );
		return true;
	}
	
	// フレンド詳細画面をCloseしたら。自フレンドリストを更新＋ボタンアンロック.
	public void CallbackCloseDetailedInfoView( FriendData _data, FD_UserDetailedInfoView.RESULT _result )
	{
		UpdateList( dataList );
		setTabActive( true );
		isPushButton = false;
	}
	
	public void ClickHistoryPanel()
	{
		if( isPushButton ) return;
		isPushButton = true;
		
		
		
		IUIListObject item = historyList.SelectedItem;
		
		// The position is saved before the list is emptied, so the close callback can scroll back
		// to it.
		historyScrollPos = historyList.ScrollPosition;
		
		if( item != null )
		{
			// item.Index is used as an index into dataList, so the rows must come from the array
			// last passed to SetupView.
			int selectedID = dataList[item.Index].opponent_id;
			Debug.Log("SelectUserID:" + selectedID);
			if( dataList[item.Index].opponent_type == OpponentType.UserTeam )
			{
				// User opponents are fetched asynchronously, and the lock stays held until
				// CallbackMessage or the close callback releases it.
				new Network.MessageGetUser( CallbackMessage, selectedID ).Send();
			}
			else
			{
				NpcClubData npcData = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(selectedID);
				if(npcData != null)
				{
					FriendData data = new FriendData(npcData, FriendData.STATE.STATUS_NPC);
					detailedInfoView.SetUserData( data );
				
					
					// リストのポジションをリセット.
					UpdateList( null );
					detailedInfoView.OpendWindow( FD_UserDetailedInfoView.VIEW_TYPE.NPC, CallbackCloseDetailedInfoView );
					setTabActive( false );
				}
			}
		}
		
	}
	
	// 違う画面タブを触らないように全非表示.
	private void setTabActive( bool active ){
		
		// Each group's children are toggled along with the group itself, so the record view, the
		// separator line and the tab controls hide and show together.
		GameStateManager.DeactivateChildren(recordView.gameObject, active);
		recordView.gameObject.SetActiveRecursively(active);
		
		GameStateManager.DeactivateChildren(line, active);
		line.SetActiveRecursively(active);
		
		
		GameStateManager.DeactivateChildren(tabWindowGroup.gameObject, active);
		tabWindowGroup.gameObject.SetActiveRecursively(active);
		
		GameStateManager.DeactivateChildren(tabWindowButtonGroup.gameObject, active);
		tabWindowButtonGroup.gameObject.SetActiveRecursively(active);
	}
}
