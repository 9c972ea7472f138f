/*
 * Wraps the inbox server requests: fetching one page of box items, receiving one item or several
 * at once, receiving with a footballer level-up (normal or exceed-limit), and selling an item.
 * Each send method first stores the context its reply will need (the item, the used item id, or
 * the completion callback) in fields, then sends a message whose callback reads that context when
 * the reply arrives, so the fields always hold the latest send's context. Callbacks refresh
 * GameStateManager caches such as inbox count, invited count, owned footballers, team data and
 * item stacks, then notify InBoxScene. A callback returns true only when it handled the reply.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;
using DataBase;

/*
 * 機能：InBoxアイテムを受け取る通信
 */
public class InBoxMessenger
{
	/// <summary>
	/// Receives the club money that the sell reply reports (InBoxClubMoney).
	/// </summary>
	public delegate void OnMessageCompletedCallback(int clubMoney);

	private InBoxScene											mInBoxScene;
	/// <summary>
	/// Holds the last fetched page keyed by int; it is null from each fetch request until a
	/// successful reply arrives.
	/// </summary>
	private Dictionary<int, MessageGetUserBoxItems.InBoxItemData>	mInBoxItemList;
	private MessageGetUserBoxItems.InBoxItemData					mItemData;
	/// <summary>
	/// Adds up the item counts of every successful fetch; only the constructor resets it.
	/// </summary>
	private int														mTotalCount;

	/// <summary>
	/// Set from the reply's TotalCount, the box total across all pages rather than this page's
	/// count.
	/// </summary>
	public int 														userBoxCount;

	private bool 													mIsAllCompleted;

	/// <summary>
	/// Item id used for an exceed-limit level-up; its stack drops by one when that reply carries
	/// MyData.
	/// </summary>
	private int 													userExlevelUpItem;

	/// <summary>
	/// Set by sendSellUserBoxItem and called by its reply callback.
	/// </summary>
	private OnMessageCompletedCallback								mMessageOnCompletedCallback;


	//--------------------------------------------------------------
	public InBoxMessenger(InBoxScene inBoxScene)
	{
		mInBoxScene = inBoxScene;
		mTotalCount = 0;
		mIsAllCompleted = false;
	}

	//--------------------------------------------------------------
	public Dictionary<int, MessageGetUserBoxItems.InBoxItemData> getInBoxItemList()
	{
		return mInBoxItemList;
	}

	//--------------------------------------------------------------
	public bool isAllCompleted()
	{
		return mIsAllCompleted;
	}

	/// <summary>
	/// Returns 0 while the list is null, for example between a fetch request and its reply.
	/// </summary>
	public int GetItemNum(){
		int num = 0;
		if(mInBoxItemList != null){
			num = mInBoxItemList.Count;
		}
		return num;
	}
	//--------------------------------------------------------------
	public void sendGetUserBoxItems(int offset, int count,
		MessageGetUserBoxItems.Filter filter = MessageGetUserBoxItems.Filter.ALL)
	{
		// Cleared so that readers see null until the new page arrives; note that the message
		// constructor takes count before offset.
		mInBoxItemList = null;
		new MessageGetUserBoxItems(
			new Message.Callback(callbackGetUserBoxItems), count, offset, filter
		).Send();
	}

	//--------------------------------------------------------------
	private bool callbackGetUserBoxItems(Message message)
	{
		// A reply for another command, or a failed reply, returns false and leaves the list null.
		if (message.Command == Command.GetUserBoxItems) {
			MessageGetUserBoxItems msg = (MessageGetUserBoxItems)message;

			if (message.IsSuccess) {
				mInBoxItemList = msg.InBoxItemList;
				int itemCount = mInBoxItemList.Count;
				// For example, fetches of 10 and then 4 items leave mTotalCount at 14.
				mTotalCount += itemCount;

				if( msg.MyData != null ) {
					GameStateManager.SetInboxNum( msg.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( msg.MyData.friend_invited_count );
				}

				userBoxCount = msg.TotalCount;

				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	public void sendReceivePlayerExLevelUp(MessageGetUserBoxItems.InBoxItemData itemData, int useItemId)
	{
		userExlevelUpItem = useItemId;
		mItemData = itemData;
		new MessageReceiveUserBoxItemWithExceedLimit(
			new Message.Callback(callbackReceiveUserBoxItemWithExLevelup), itemData.id
		).Send();
	}
	//--------------------------------------------------------------
	private bool callbackReceiveUserBoxItemWithExLevelup(Message message)
	{
		if (message.Command == Command.MessageReceiveUserBoxItemWithExceedLimit) {
			MessageReceiveUserBoxItemWithExceedLimit msg = (MessageReceiveUserBoxItemWithExceedLimit)message;

			int PrevLevel = 0;
			int CurrentLevel = 0;

			// This path is taken only when the level rose; IsSuccess is not checked here.
			if (msg.IsRaisedLevel) {
				bool isOpenSize = false;

				OwnedFootballerData ownedFootballer = msg.OwnedFootballer;
				if( ownedFootballer != null ) {
					CurrentLevel = ownedFootballer.level;
					// Finds the cached PC entry with the same footballer id, keeps its old level
					// as PrevLevel and copies the new values into it in place; isOpenSize turns
					// true only when can_gift changes to 1.
					foreach(KeyValuePair<long, OwnedFootballerData> wkOwned in GameStateManager.OwnedFootballerData.Value) {
						if( wkOwned.Value.footballer_type == OwnedFootballerType.Pc && wkOwned.Value.footballer_id == ownedFootballer.footballer_id ) {
							if( wkOwned.Value.can_gift != ownedFootballer.can_gift && ownedFootballer.can_gift == 1 ) {
								isOpenSize = true;
							}
							PrevLevel = wkOwned.Value.level;
							// Set before ParamCopyFrom so that the cached entry receives the
							// extra-level mark.
							ownedFootballer.is_extra_level = 1;
							wkOwned.Value.ParamCopyFrom(ownedFootballer);
							break;
						}
					}
					// Runs even when no cached entry matched, in which case PrevLevel stays 0.
					ownedFootballer.SetupMyTeam();                
				}

				if( msg.MyData != null ) {
					GameStateManager.SetInboxNum( msg.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( msg.MyData.friend_invited_count );
					GameStateManager.DecItemStack(userExlevelUpItem , 1);
				}

				// The final true marks the exceed-limit path to the scene; the normal level-up
				// passes false.
				mInBoxScene.receivedFootBallerLevelUp( mItemData, PrevLevel, CurrentLevel, msg.MyData ,isOpenSize ,true);

				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	public void sendReceivePlayerLevelUp(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mItemData = itemData;
		new MessageReceiveUserBoxItemWithLevelup(
			new Message.Callback(callbackReceiveUserBoxItemWithLevelup), itemData.id
		).Send();
	}
	//--------------------------------------------------------------
	private bool callbackReceiveUserBoxItemWithLevelup(Message message)
	{
		if (message.Command == Command.MessageReceiveUserBoxItemWithLevelup) {
			MessageReceiveUserBoxItemWithLevelup msg = (MessageReceiveUserBoxItemWithLevelup)message;
			Debug.Log("LevelUpFlag : " + msg.IsRaisedLevel);

			int PrevLevel = 0;
			int CurrentLevel = 0;

			if (msg.IsRaisedLevel) {
				bool isOpenSize = false;

				OwnedFootballerData ownedFootballer = msg.OwnedFootballer;
				// Unlike the exceed-limit path, this also needs TeamData, because the team cache
				// is refreshed after ParamToWork(false).
				if (ownedFootballer != null && msg.TeamData != null) {
					CurrentLevel = ownedFootballer.level;
					foreach (KeyValuePair<long, OwnedFootballerData> wkOwned in GameStateManager.OwnedFootballerData.Value) {
						if (wkOwned.Value.footballer_type == OwnedFootballerType.Pc && wkOwned.Value.footballer_id == ownedFootballer.footballer_id) {
							if (wkOwned.Value.can_gift != ownedFootballer.can_gift && ownedFootballer.can_gift == 1) {
								isOpenSize = true;
							}
							PrevLevel = wkOwned.Value.level;
							wkOwned.Value.ParamCopyFrom(ownedFootballer);
							break;
						}
					}

					ownedFootballer.SetupMyTeam();
					msg.TeamData.ParamToWork(false);
					GameStateManager.TeamData.UpdateData(msg.TeamData);
				}

				if (msg.MyData != null) {
					GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
					GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
				}

				mInBoxScene.receivedFootBallerLevelUp(mItemData, PrevLevel, CurrentLevel, msg.MyData, isOpenSize, false);

				return true;
			}
		}
		return false;
	}

	//--------------------------------------------------------------
	public void sendReceiveUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mItemData = itemData;

		new MessageReceiveUserBoxItem(
			new Message.Callback(callbackReceiveUserBoxItem), itemData.id
		).Send();
	}

	//--------------------------------------------------------------
	public void sendReceiveMultiUserBoxItem(List<int> receivedIDs)
	{
		new MessageReceiveMultiUserBoxItem(
			new Message.Callback(callbackReceiveMultiUserBoxItem), receivedIDs
		).Send();
	}

	//--------------------------------------------------------------
	private bool callbackReceiveUserBoxItem(Message message)
	{
		if (message.Command == Command.ReceiveUserBoxItem) {
			MessageReceiveUserBoxItem msg = (MessageReceiveUserBoxItem)message;

			if (message.IsSuccess) {

				//inbox受け取り時処理追加
				if (mItemData.target_type != MessageSellItem.ItemType.ITEM) {
					OwnedFootballerData ownedFootballer = msg.OwnedFootballer;

					if (ownedFootballer != null && msg.TeamData != null) {

						BarcodeFootballerData barcodeFootballer = msg.BarcodeFootballer;
						if( barcodeFootballer != null ) {
							GameStateManager.BarcodeFootballerData.Value.Add(barcodeFootballer.id, barcodeFootballer);
						}

						ownedFootballer.SetupMyTeam();
						GameStateManager.OwnedFootballerData.Value.Add(ownedFootballer.id, ownedFootballer);
						msg.TeamData.ParamToWork(false);
						GameStateManager.TeamData.UpdateData(msg.TeamData);
					}
				} else {
					//アイテム
					//ＢＦＢポイント
					if (mItemData.target_id == GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue) {

						//現金
					} else if (mItemData.target_id == GameConstantDataManager.Get("CLUB_MONEY_ITEM_ID").intValue) {

						//アイテム
					} else {
						GameStateManager.IncItemStack(mItemData.target_id, mItemData.cnt);

						//友人ポイント
						if (mItemData.target_id == GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue) {
							UserData wkUser = GameStateManager.UserData.Value;
							wkUser.greeting_point += mItemData.cnt;
						}
					}
				}
				//あんしん
				if (msg.MyData != null) {
					GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
					GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
				}

				mInBoxScene.receivedInBox( mItemData, msg.MyData );

				return true;
			}
			else {
				// On a failed reply the server can instead report a level-up or ask for a player
				// sale; otherwise isPushButton is reset so that the scene accepts input again.
				if (msg.IsRaisedLevel) {
					Debug.Log("level up");
					bool isOpenSize = false;

					int PrevLevel = 0;
					int CurrentLevel = 0;

					OwnedFootballerData ownedFootballer = msg.OwnedFootballer;
					if (ownedFootballer != null && msg.TeamData != null) {

						CurrentLevel = ownedFootballer.level;
						foreach (KeyValuePair<long, OwnedFootballerData> wkOwned in GameStateManager.OwnedFootballerData.Value) {
							if (wkOwned.Value.footballer_type == OwnedFootballerType.Pc && wkOwned.Value.footballer_id == ownedFootballer.footballer_id) {
								if (wkOwned.Value.can_gift != ownedFootballer.can_gift && ownedFootballer.can_gift == 1) {
									isOpenSize = true;
								}
								PrevLevel = wkOwned.Value.level;
								wkOwned.Value.ParamCopyFrom(ownedFootballer);
								Debug.Log("break");
								break;
							}
						}
						Debug.Log(PrevLevel + " -> " + CurrentLevel);
						ownedFootballer.SetupMyTeam();
						msg.TeamData.ParamToWork(false);
						GameStateManager.TeamData.UpdateData(msg.TeamData);
					}
					//あんしん
					if (msg.MyData != null) {
						GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
						GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
					}
					mInBoxScene.receivedFootBallerLevelUp( mItemData, PrevLevel, CurrentLevel, msg.MyData ,isOpenSize ,false);
					return true;
				} else
					if( msg.IsRequestPlayerSale ) {
						// Hands the item and whether the same player is already owned to the
						// scene, which runs the sale prompt.
						mInBoxScene.requestPlayerSale( mItemData ,msg.IsSamePlayerExist);
						return true;
					}
					else{
						mInBoxScene.isPushButton = false;
					}
			}
		}
		return false;
	}


	//--------------------------------------------------------------
	private bool callbackReceiveMultiUserBoxItem(Message message)
	{
		if (message.Command == Command.ReceiveMultiUserBoxItem) {
			MessageReceiveMultiUserBoxItem msg = (MessageReceiveMultiUserBoxItem)message;

			if (message.IsSuccess) {

				if( msg.MyData != null ) {
					UserData wkUser = GameStateManager.UserData.Value;
					// Overwrites greeting_point with the server's value instead of adding to it,
					// since several items were received at once.
					wkUser.greeting_point = msg.MyData.greeting_point;

					GameStateManager.SetInboxNum( msg.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( msg.MyData.friend_invited_count );
				}

				mInBoxScene.receivedMutiInBoxItem(msg);

				return true;
			}
			else {
				mInBoxScene.isPushButton = false;
			}
		}
		return false;
	}


	public void sendSellUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		new MessageSellUserBoxItem(
			new Message.Callback(callbackSellUserBoxItem), itemData.id
		).Send();
	}

	//--------------------------------------------------------------
	private bool callbackSellUserBoxItem(Message message)
	{
		if (message.Command == Command.SellUserBoxItem) {
			MessageSellUserBoxItem msg = (MessageSellUserBoxItem)message;

			if (message.IsSuccess) {
				// The caller's callback runs before the inbox and invited counts are refreshed
				// from MyData.
				mMessageOnCompletedCallback(msg.InBoxClubMoney);

				//あんしん
				if( msg.MyData != null ) {
					GameStateManager.SetInboxNum( msg.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( msg.MyData.friend_invited_count );
				}
			
				return true;
			}
		}
		return false;
	}
}
