/*
 * Holds one friend in the trade friend list: their UserData, the trade status parsed from the
 * reply, a last-login string and a friend state, each exposed through a plain get/set property.
 */
using UnityEngine;
using Network;

public class TradeFriendData
{
	
	private UserData userData;
	/// <summary>
	/// The constructor does not set this field, so it starts as NOT_TRADE (0).
	/// </summary>
	private TradeFriendData.STATE friendState;
	private string lastLogin;
	
	public int alive;

	public TradeFriendData ( UserData _user, TradeStatus _state, string _login )
	{
		userData = _user;
		_tradeStatus = _state;
		lastLogin = _login;

		// alive is copied only once, here. Assigning tradeStatus later does not update it, and a
		// null status throws at this line.
		alive = _tradeStatus.alive;
	}

	public UserData UserData {
		get {
			return this.userData;

		}
		set {
			userData = value;
		}
	}
	public TradeFriendData.STATE FriendState {
		get {
			return this.friendState;
		}
		set {
			friendState = value;
		}
	}
	public string LastLogin {
		get {
			return this.lastLogin;
		}
		set {
			lastLogin = value;
		}
	}

	private TradeStatus _tradeStatus;

	public TradeStatus tradeStatus {
		get {
			return _tradeStatus;		
		}

		set {
			_tradeStatus = value;		
		}
	}

	[JsonSerializable]
	public class TradeStatus
	{
		public int alive;
		public string created_at;
	}

	public enum STATE : int
	{
		NOT_TRADE	= 0,
		NOW_TRADE	= 1,
		LOGIN_LIMIT__NOT_TRADE	= 2,
	}
}
