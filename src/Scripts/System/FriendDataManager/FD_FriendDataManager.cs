using UnityEngine;
using System.Collections.Generic;
using Network;

public class FD_FriendDataManager : MonoBehaviour {
	public enum LIST_TYPE
	{
		FRIEND,
		HISTORY,
		SEARCH,
	};

	public enum RESULT
	{
		SUCCESS,					//! 成功
		NOT_FOUND,					//! ユーザーが見つかりませんでした
		ALREADY_SEARCH,
		ALREADY_SEND,				//! 送信済
		ALREADY_FRIEND,				//! すでに友達です
		NOT_FRIEND,					//! 友達ではありません
		ALREADY_INVITING,			//! 相手からの招待中です
		ALREADY_INVITED,			//! あなたからの招待中です
		TARGET_OVER,				//! 相手が友達数の上限に達しているため処理が行えませんでした
		INVITER_OVER,				//! あなたが友達数の上限に達しているため処理が行えませんでした
		INVALID_STATE,				//! フレンドの状態が不正です
		ERROR,

		SUCCEED		= SUCCESS,		//! 成功 (別名)
		SUCCEEDED	= SUCCESS,
		COMPLETE	= SUCCESS,
	};
	public delegate void Callback ( RESULT _result );
	public delegate void CallbackGreeting ( RESULT _result, int _old_point, int _new_point );
	Callback callback;
	CallbackGreeting callbackGreeting;

	public List<FriendData>		friendDataList		= new List<FriendData>();
	public List<FriendData>		searchDataList		= new List<FriendData>();
	public List<ActivityData>	historyDataList		= new List<ActivityData>();

	public List<FriendData>		friendList			= new List<FriendData>();
	public List<FriendData>		invitingList		= new List<FriendData>();
	public List<FriendData>		invitedList			= new List<FriendData>();

	private LIST_TYPE			listType;

	private Tutorial2Scene 		objectT2scene;


	private static FD_FriendDataManager instance = null;

	private void Awake () {
		//check (is there another instance)
		if ( instance != null ) {
			Destroy( gameObject );
			return;
		}

		//set instance to self
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnDestroy(){
		if(callback!=null){
			callback=null;
		}
		if(callbackGreeting!=null){
			callbackGreeting=null;
		}

		if(friendDataList != null){
			Debug.Log("<color=lime>friendDataList.Capacity = "+friendDataList.Capacity+"</color>");
			friendDataList.Clear ();
			if(friendDataList.Capacity!=0){
				friendDataList.TrimExcess();
				Debug.Log("<color=lime>Clear friendDataList.Capacity = "+friendDataList.Capacity+"</color>");
			}
			friendDataList = null;
		} 

		if(searchDataList != null){
			Debug.Log("<color=lime>searchDataList.Capacity = "+searchDataList.Capacity+"</color>");
			searchDataList.Clear ();
			if(searchDataList.Capacity!=0){
				searchDataList.TrimExcess();
				Debug.Log("<color=lime>Clear searchDataList.Capacity = "+searchDataList.Capacity+"</color>");
			}
			searchDataList = null;
		}

		if(historyDataList != null){
			Debug.Log("<color=lime>historyDataList.Capacity = "+historyDataList.Capacity+"</color>");
			historyDataList.Clear ();
			if(historyDataList.Capacity!=0){
				historyDataList.TrimExcess();
				Debug.Log("<color=lime>Clear historyDataList.Capacity = "+historyDataList.Capacity+"</color>");
			}
			historyDataList = null;
		}

		if(friendList != null){
			Debug.Log("<color=lime>friendList.Capacity = "+friendList.Capacity+"</color>");
			friendList.Clear ();
			if(friendList.Capacity!=0){
				friendList.TrimExcess();
				Debug.Log("<color=lime>Clear friendList.Capacity = "+friendList.Capacity+"</color>");
			}
			friendList = null;
		}

		if(invitingList != null){
			Debug.Log("<color=lime>invitingList.Capacity = "+invitingList.Capacity+"</color>");
			invitingList.Clear ();
			if(invitingList.Capacity!=0){
				invitingList.TrimExcess();
				Debug.Log("<color=lime>Clear invitingList.Capacity = "+invitingList.Capacity+"</color>");
			}
			invitingList = null;
		}

		if(invitedList != null){
			Debug.Log("<color=lime>invitedList.Capacity = "+invitedList.Capacity+"</color>");
			invitedList.Clear();
			if(invitedList.Capacity!=0){
				invitedList.TrimExcess();
				Debug.Log("<color=lime>Clear invitedList.Capacity = "+invitedList.Capacity+"</color>");
			}
			invitedList = null;
		}

		//rset instance
		if(instance==this){
			instance = null;
		}
	}
	
	//--------------------------------------------------------
	// public
	//--------------------------------------------------------
	/**
	 * Instance
	 */
	static public FD_FriendDataManager GetInstance () {
		return instance;
	}

	/**
	 * 更新
	 */
	public void UpdateFriendList() {
		callback = null;
		MessageGetFriendships message = new MessageGetFriendships(new Network.Message.Callback(CallbackMessage));
		message.Send();
	}

	/**
	 * フレンド一覧情報取得
	 */
	public void GetFriendships(Callback _callback) {
		Debug.Log("GetFriendships");
		callback	= _callback;
		MessageGetFriendships message = new MessageGetFriendships(new Network.Message.Callback(CallbackMessage));
		message.Send();
	}

	/**
	 * フレンド招待一覧情報取得
	 */
	public void GetFriendships_Invite(Callback _callback,string _filter_value) {
		Debug.Log("GetFriendships_Invite");
		callback	= _callback;
		MessageGetFriendships message = new MessageGetFriendships(new Network.Message.Callback(CallbackMessage),1,_filter_value);
		message.Send();
	}
	
	/**
	 * フレンド検索
	 */
	public void GetFriendCandidates(Callback _callback, int _type, string _value) {
		Debug.Log("GetFriendCandidates");
		callback	= _callback;
		MessageGetFriendCandidates message = new MessageGetFriendCandidates(new Network.Message.Callback(CallbackMessage),
		                                                                    _type, _value);
		message.Send();
	}
	
	/**
	 * フレンド申請
	 */
	public void ProposeFriendships(int _id, Callback _callback) {
		Debug.Log("ProposeFriendships:"+_id);
		callback	= _callback;
		MessageProposeFriendships message = new MessageProposeFriendships(new Network.Message.Callback(CallbackMessage),
		                                                                  _id);
		message.Send();
	}
	
	/**
	 * フレンド繧ｭ繝｣繝ｳ繧ｻ繝ｫ
	 */
	public void ProposeCancelFriendships(int _id, Callback _callback) {
		Debug.Log("ProposeCancelFriendships:"+_id);
		callback	= _callback;
		MessageWithdrawFriendshipProposals message = new MessageWithdrawFriendshipProposals(new Network.Message.Callback(CallbackMessage),
		                                                                                    _id);
		message.Send();
	}
	
	/**
	 * フレンド関係解消
	 */
	public void CancelFriendships(int _id, Callback _callback) {
		Debug.Log("CancelFriendships:"+_id);
		callback	= _callback;
		MessageCancelFriendships message = new MessageCancelFriendships(new Network.Message.Callback(CallbackMessage),
		                                                                _id);
		message.Send();
	}
	
	/**
	 * フレンド申請承諾
	 */
	public void AcceptFriendshipProposals(int _id, Callback _callback) {
		Debug.Log("AcceptFriendshipProposals:"+_id);
		callback	= _callback;
		MessageAcceptFriendshipProposals message = new MessageAcceptFriendshipProposals(new Network.Message.Callback(CallbackMessage),
		                                                                                _id);
		message.Send();
	}
	
	/**
	 * フレンド申請拒否
	 */
	public void DeclineFriendshipProposals(int _id, Callback _callback) {
		Debug.Log("DeclineFriendshipProposals:"+_id);
		callback	= _callback;
		MessageDeclineFriendshipProposals message = new MessageDeclineFriendshipProposals(new Network.Message.Callback(CallbackMessage),
		                                                                                  _id);
		message.Send();
	}

	public void Greeting(int _id,int _commentid, CallbackGreeting _callback){
		Debug.Log("Greeting:"+_id);
		callbackGreeting	= _callback;
		callback = null;
		MessageGreeting message = new MessageGreeting(new Network.Message.Callback(CallbackMessage),
		                                                                      _id,_commentid);
		message.Send();
	}

	/**
	 * フレンドリーグ情報取得
	 */
	public void GetFriendMatchStats(Callback _callback) {
		if(friendDataList.Count>0){
			MessageGetLeagueMatchStatsOfUsers message = new MessageGetLeagueMatchStatsOfUsers(new Network.Message.Callback(CallbackMessage),
			                                                                                  friendDataList
			                                                                                  );
			message.Send();
			listType = LIST_TYPE.FRIEND;
			callback	= _callback;
		}else if(_callback != null){
			_callback(RESULT.SUCCESS);
		}

	}
	/**
	 * 検索リーグ情報取得
	 */
	public void GetSearchMatchStats(Callback _callback) {
		if(searchDataList.Count>0){
			MessageGetLeagueMatchStatsOfUsers message = new MessageGetLeagueMatchStatsOfUsers(new Network.Message.Callback(CallbackMessage),
			                                                                                  searchDataList
			                                                                                  );
			message.Send();
			listType = LIST_TYPE.SEARCH;
			callback	= _callback;
		}else if(_callback != null){
			_callback(RESULT.SUCCESS);
		}
		
	}
	/**
	 * ヒストリーリーグ情報取得
	 */
	public void GetHistoryMatchStats(Callback _callback) {
	}

	/**
	 * アクティビティ情報取得
	 */
	public void GetActivities( Callback _callback ) {
		Debug.Log("GetActivities");
		callback	= _callback;
		MessageGetActivity message = new Network.MessageGetActivity(new Network.Message.Callback(CallbackMessage));
		message.Send();
	}


	//--------------------------------------------------------
	// private
	//--------------------------------------------------------
	bool CallbackMessage ( Network.Message message ) {
		Debug.Log("FD_FriendDataManager CallbackMessage "+message.IsSuccess);
		RESULT ret = RESULT.SUCCESS;
		if ( !message.IsSuccess ) {
			ret = RESULT.ERROR;
		}
		switch(message.Command){
			case Network.Command.GetFriendCandidates:
			{
				ret = CheckCallBackGetFriendCandidates(message);
				break;
			}
			case Network.Command.GetFriendships:
			{
				MessageGetFriendships messageGetFriendships = (MessageGetFriendships)message;
				if(messageGetFriendships.filter_type == 1){
				ret = CheckCallBackGetFriendships_Invite(message);
				}else{
					ret = CheckCallBackGetFriendships(message);
				}
				break;
			}
			case Network.Command.ProposeFriendships:
			{
				ret = CheckCallBackProposeFriendships(message);
				break;
			}
			case Network.Command.WithdrawFriendshipProposals:
			{
				ret = CheckCallBackWithdrawFriendshipProposals(message);
				break;
			}
			case Network.Command.CancelFriendships:
			{
				ret = CheckCallBackCancelFriendships(message);
				break;
			}
			case Network.Command.AcceptFriendshipProposals:
			{
				ret = CheckCallBackAcceptFriendshipProposals(message);
				break;
			}
			case Network.Command.DeclineFriendshipProposals:
			{
				ret = CheckCallBackDeclineFriendshipProposals(message);
				break;
			}
			case Network.Command.Greeting:
			{
				ret = CheckCallBackGreeting(message);
				break;
			}
			case Network.Command.GetLeagueMatchStatsOfUsers:
			{
				CheckCallBackGetLeagueMatchState(message);
				break;
			}
			case Network.Command.GetActivity:
			{
				CheckCallBackGetActivity(message);
				break;
			}
			default:
			{
				Debug.Log(message.Command);
				break;
			}
		}
		Debug.Log("ret: "+ret);
		if ( callback != null ) {
			callback(ret);
		}
		return !(ret==RESULT.ERROR);
	}

	private RESULT CheckCallBackGetFriendCandidates( Network.Message _message ) {
		MessageGetFriendCandidates message = (MessageGetFriendCandidates)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			SetSearchList(SortUserList_Played_At(message.Candidates.ToArray()));
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private UserData[] SortUserList_Played_At(UserData[] _list){
		// played_at順に並び変える
		if(_list == null){
			return null;
		}
		List<UserData>	list = new List<UserData>();
		int nSize = _list.Length;
		if(nSize==0){
			return list.ToArray();
		}
		List<UserData>	playedList = new List<UserData>();
		for(int ii = 0;ii<nSize;ii++){
			if(_list[ii].played_at != null){
				playedList.Add(_list[ii]);
			}
		}
		nSize = playedList.Count;
		if(nSize==0){
			return list.ToArray();
		}
		// 基準の日時
		System.DateTime time_data = System.DateTime.Parse("2012-01-01 00:00:00"); // 2012年1月1日 00時00分00秒
		// 差分を秒数で保存
		float[] time_diff = new float[nSize];
		for(int ii=0;ii<nSize;ii++){
			System.TimeSpan time_diff_all = System.DateTime.Parse(playedList[ii].played_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - time_data;
			time_diff[ii] = (float)(time_diff_all.TotalSeconds);
		}
		for(int nn=0;nn<nSize;nn++){
			int max = -1;
			for(int jj=0;jj<nSize;jj++){
				if(time_diff[jj] >= 0){
					if(max == -1){
						max = jj;
					}else if(time_diff[jj]>time_diff[max]){
						max = jj;
					}
				}
			}
			if(max >= 0){
				list.Add(playedList[max]);
				time_diff[max] = -1;
			}
		}
		return list.ToArray();
	}

	private RESULT CheckCallBackGetFriendships( Network.Message _message ) {
		MessageGetFriendships message = (MessageGetFriendships)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			SetFriendList(message.Friends.ToArray(),message.Inviting.ToArray(),message.Invited.ToArray());
			if(message.MyData != null)
			{
				GameStateManager.UserData.UpdateData( message.MyData );
				//招待中件数
				GameStateManager.SetInvitedNum( GameStateManager.UserData.Value.friend_invited_count );
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackGetFriendships_Invite( Network.Message _message ) {
		MessageGetFriendships message = (MessageGetFriendships)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			List<FriendData> _tmpList = null;
			if(message.Friends.Count>0){
				_tmpList = message.Friends;
			}else if(message.Inviting.Count>0){
				_tmpList = message.Inviting;
			}else if(message.Invited.Count>0){
				_tmpList = message.Invited;
			}else{
				_tmpList = message.Initial;
			}
			SetSearchList(_tmpList.ToArray());
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackProposeFriendships( Network.Message _message ) {
		MessageProposeFriendships message = (MessageProposeFriendships)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			if(message.MyData!=null){
				UserData tmpUser = GameStateManager.UserData.Value;
				tmpUser.tutorial2.CopyFrom(message.MyData.tutorial2);
				GameStateManager.UserData.UpdateData( message.MyData );
				GameStateManager.UserData.Value.tutorial2 = tmpUser.tutorial2;
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}
	
	private RESULT CheckCallBackWithdrawFriendshipProposals( Network.Message _message ) {
		MessageWithdrawFriendshipProposals message = (MessageWithdrawFriendshipProposals)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			if(message.MyData!=null){
				GameStateManager.UserData.UpdateData( message.MyData );
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackCancelFriendships( Network.Message _message ) {
		MessageCancelFriendships message = (MessageCancelFriendships)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			if(message.MyData!=null){
				GameStateManager.UserData.UpdateData( message.MyData );
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackAcceptFriendshipProposals( Network.Message _message ) {
		MessageAcceptFriendshipProposals message = (MessageAcceptFriendshipProposals)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			if(message.MyData!=null){
				GameStateManager.UserData.UpdateData( message.MyData );
				//招待中件数
				GameStateManager.SetInvitedNum( GameStateManager.UserData.Value.friend_invited_count );
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackDeclineFriendshipProposals( Network.Message _message ) {
		MessageDeclineFriendshipProposals message = (MessageDeclineFriendshipProposals)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			if(message.MyData!=null){
				GameStateManager.UserData.UpdateData( message.MyData );
				//招待中件数
				GameStateManager.SetInvitedNum( GameStateManager.UserData.Value.friend_invited_count );
			}
			ret = RESULT.SUCCESS;
		}else if(message.IsAlreadyFriend){
			ret = RESULT.ALREADY_FRIEND;
		}else if(message.IsNotFriend){
			ret = RESULT.NOT_FRIEND;
		}else if(message.IsAlreadyInviting){
			ret = RESULT.ALREADY_INVITING;
		}else if(message.IsAlreadyInvited){
			ret = RESULT.ALREADY_INVITED;
		}else if(message.IsTargetReachedMaxNumFriend){
			ret = RESULT.TARGET_OVER;
		}else if(message.IsInviterReachedMaxNumFriend){
			ret = RESULT.INVITER_OVER;
		}else if(message.IsInvalidFriendState){
			ret = RESULT.INVALID_STATE;
		}
		return ret;
	}

	private RESULT CheckCallBackGreeting( Network.Message _message ) {
		MessageGreeting message = (MessageGreeting)_message;
		RESULT ret = RESULT.ERROR;

		int old_point = 0;
		int new_point = 0;

		if(message.IsSuccess){
			ret = RESULT.SUCCESS;
			UserData selfData = GameStateManager.UserData.Value;
			UserData newData = message.MyData;
			if(selfData != null && newData != null){
				Tutorial2State tutorial2 = selfData.tutorial2;
				tutorial2.CopyFrom(newData.tutorial2);
				old_point = selfData.greeting_point;
				new_point = newData.greeting_point;
				GameStateManager.UserData.UpdateData( newData );
				GameStateManager.UserData.Value.tutorial2 = tutorial2;

				int friend_point_id = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;

				if (new_point > old_point) {
					GameStateManager.IncItemStack( friend_point_id, new_point - old_point);
				} else if (new_point < old_point){
					GameStateManager.DecItemStack( friend_point_id, old_point - new_point );
				}
				Debug.Log("greeting users:"+GameStateManager.UserData.Value.greeted_list);
				Debug.Log("end");
				FriendScene scene = FindObjectOfType(typeof(FriendScene)) as FriendScene;
				if (scene != null) {
					scene.SetupGreeingButton();
				}else{
					RepresentationGameScene scene_game = FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
					if(scene_game != null){
						scene_game.SetupGreeingButton();
					}
				}
			}else{
				Debug.Log("no userdata");
			}
		}else if(message.IsAlreadySend){
			ret = RESULT.ALREADY_SEND;
		}
		if( callbackGreeting != null ) {
			callbackGreeting(ret, old_point, new_point);
		}
		return ret;
	}

	private RESULT CheckCallBackGetLeagueMatchState( Network.Message _message ) {
		Debug.Log("CheckCallBackGetLeagueMatchState");
		MessageGetLeagueMatchStatsOfUsers message = (MessageGetLeagueMatchStatsOfUsers)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			List<int> userIDs = message.UserIDs;
			List<Dictionary<int, LeagueMatchState>> states = message.States;
			if(listType == LIST_TYPE.FRIEND){
				for(int ii=0;ii<userIDs.Count;ii++){
					int userID = userIDs[ii];
					for(int jj=0;jj<friendDataList.Count;jj++){
						if(userID == friendDataList[jj].UserData.id){
							friendDataList[jj].MacthState = states[ii];
							break;
						}
					}
				}
			}else if(listType == LIST_TYPE.SEARCH){
				for(int ii=0;ii<userIDs.Count;ii++){
					int userID = userIDs[ii];
					for(int jj=0;jj<searchDataList.Count;jj++){
						if(userID == searchDataList[jj].UserData.id){
							searchDataList[jj].MacthState = states[ii];
							break;
						}
					}
				}
			}else if(listType == LIST_TYPE.HISTORY){
				
			}
			ret = RESULT.SUCCESS;
		}
		return ret;
	}

	private RESULT CheckCallBackGetActivity( Network.Message _message ) {
		MessageGetActivity message = (MessageGetActivity)_message;
		RESULT ret = RESULT.ERROR;
		if(message.IsSuccess){
			historyDataList = message.Activities;
			ret = RESULT.SUCCESS;
		}
		return ret;
	}

	/**
	 * FriendData Getter
	 */
	public FriendData GetFriendData(int _index) {
		return friendDataList[_index];
	}

	public FriendData[] GetFriendDataArray() {
		return friendDataList.ToArray();
	}
	
	/**
	 * FriendData Setter
	 */
	public void AddFriendData(FriendData _data) {
		friendDataList.Add(_data);
	}
	
	/**
	 * FriendData Removeer
	 */
	public void RemoveFriendData(int _index) {
		Debug.Log("RemoveFriendData:"+_index);
		friendDataList.RemoveAt(_index);
	}
	/**
	 * FriendData Removeer From UserID
	 */
	public void RemoveFriendDataFromID(int _id) {
		for(int ii=0;ii<friendDataList.Count;ii++){
			if(friendDataList[ii].UserData.id == _id){
				friendDataList.RemoveAt(ii);
				break;
			}
		}
	}

	/**
	 * 一括更新 
	 */
	public void SetFriendList(FriendData[] _list) {
			friendDataList.Clear();
		if(_list != null){
			for(int ii=0;ii<_list.Length;ii++){
				friendDataList.Add(_list[ii]);
			}
		}
	}
	public void SetFriendList(FriendData[] _friend,FriendData[] _inviting,FriendData[] _invited) {
		Debug.Log("SetFriendList");
			friendDataList.Clear();

		if(_invited != null){
			for(int ii=0;ii<_invited.Length;ii++){
				Debug.Log("_invited:"+ii);
				friendDataList.Add(_invited[ii]);
			}
		}
		if(_inviting != null){
			for(int ii=0;ii<_inviting.Length;ii++){
				Debug.Log("_inviting:"+ii);
				friendDataList.Add(_inviting[ii]);
			}
		}
		if(_friend != null){
			for(int ii=0;ii<_friend.Length;ii++){
				Debug.Log("_friend:"+ii);
				friendDataList.Add(_friend[ii]);
			}
		}
	}
	
	
	
	/**
	 * SearchData Getter
	 */
	public FriendData GetSearchData(int _index) {
		return searchDataList[_index];
	}
	
	public FriendData[] GetSearchDataArray() {
		return searchDataList.ToArray();
	}
	
	/**
	 * SearchData Setter
	 */
	public void AddSearchData(FriendData _data) {
		searchDataList.Add(_data);
	}
	
	/**
	 * SearchData Removeer
	 */
	public void RemoveSearchData(int _index) {
		searchDataList.RemoveAt(_index);
	}

	public void SetSearchList(FriendData[] _list) {
		searchDataList.Clear();
		if(_list != null){
			for(int ii=0;ii<_list.Length;ii++){
				searchDataList.Add(_list[ii]);
			}
		}
	}

	public void SetSearchList(UserData[] _list) {
		searchDataList.Clear();
		if(_list != null){
			for(int ii=0;ii<_list.Length;ii++){
				FriendData fdData=new FriendData(_list[ii],
				                                 FriendData.STATE.STATUS_INITIAL,
				                                 null,
				                                 false
				                                 );
				searchDataList.Add(fdData);
			}
		}
	}

	/**
	 * HistoryData Getter
	 */
	public ActivityData GetHistoryData(int _index) {
		return historyDataList[_index];
	}
	
	public ActivityData[] GetHistoryDataArray() {
		return historyDataList.ToArray();
	}
	
	/**
	 * HistoryData Setter
	 */
	public void AddHistoryData(ActivityData _data) {
		historyDataList.Add(_data);
	}
	
	/**
	 * HistoryData Removeer
	 */
	public void RemoveHistoryData(int _index) {
		historyDataList.RemoveAt(_index);
	}
	
	public void SetHistoryList(ActivityData[] _list) {
		historyDataList.Clear();
		if(_list != null){
			for(int ii=0;ii<_list.Length;ii++){
				historyDataList.Add(_list[ii]);
			}
		}
	}
}
