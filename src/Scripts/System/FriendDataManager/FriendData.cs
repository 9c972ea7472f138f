/*
 * Pairs a UserData with a friend state, a last-login string and a greeting flag for a friend list.
 * The two shorter constructors chain to the four-argument one with no login and the greeting flag
 * false. The NPC constructor builds a fresh UserData that holds only the NPC club's id, name,
 * level and emblem.
 */
using System.Collections.Generic;

/// <summary>
/// フレンド（一覧に出すユーザー）の情報
/// </summary>
public class FriendData
{
	/// <summary>
	/// フレンド状態（サーバーの friend_status と同じ番号）
	/// </summary>
	public enum STATE : int
	{
		STATUS_NULL		= 0,	// 状態なし（ユーザーが来ていない）
		STATUS_INITIAL	= 1,	// フレンドではない
		STATUS_INVITING	= 2,	// 申請中
		STATUS_INVITED	= 3,	// 申請されている
		STATUS_FRIEND	= 4,	// フレンド
		STATUS_CUP		= 5,	// カップ戦の相手
		STATUS_NPC		= 6,	// NPC
		NONE			= 7,	// 未設定
	}

	private UserData userData;
	private FriendData.STATE friendState;
	private string lastLogin;

	// 挨拶済みか
	public bool isGreeting;

	// リーグ戦の対戦状態
	public Dictionary<int, LeagueMatchState> MacthState;

	public FriendData( UserData _user, FriendData.STATE _state )
		: this( _user, _state, null, false )
	{
	}

	// NPCクラブ（名前・レベル・エンブレムだけのユーザーにする）
	public FriendData( NpcClubData _npc, FriendData.STATE _state )
		: this( new UserData(), _state, null, false )
	{
		// These run after the chained constructor has stored the new UserData, so they write into
		// that object; the other UserData fields keep their defaults.
		userData.id = _npc.id;
		userData.club_name = _npc.name;
		userData.level = _npc.level;
		userData.emblem_id = _npc.emblem_id;
	}

	public FriendData( UserData _user, FriendData.STATE _state, string _login, bool _isGreeting )
	{
		userData = _user;
		friendState = _state;
		lastLogin = _login;
		isGreeting = _isGreeting;
	}

	public UserData UserData {
		get { return this.userData; }
		set { userData = value; }
	}

	public FriendData.STATE FriendState {
		get { return this.friendState; }
		set { friendState = value; }
	}

	public string LastLogin {
		get { return this.lastLogin; }
		set { lastLogin = value; }
	}
}
