/*
 * Loads the player's friend relationships: current friends, outgoing invites, incoming invites
 * and, when filter_type is 1, an "initial" group, together with the player's own user data.
 * SendContent sends the filter only for type 1, and CallbackNetworkContent mirrors that by calling
 * GetInitial only then. It records which friend status code came back before checking success. It
 * then fills four local lists through GetFriends, GetInviting, GetInvited and GetInitial, and each
 * of these parses one reply array into FriendData with a fixed state. A failure in any step
 * returns false before the public lists are assigned.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetFriendships : Message
	{
		public List<FriendData> Friends { get; private set; }
		public List<FriendData> Inviting { get; private set; }
		public List<FriendData> Invited { get; private set; }
		public List<FriendData> Initial { get; private set; }
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }

		public UserData MyData { get; private set; }

		/// <summary>
		/// Only the value 1 changes the request or the parsing; any other value behaves like the
		/// unfiltered case.
		/// </summary>
		public int filter_type { get; private set; }
		public string filter_value { get; private set; }

		public MessageGetFriendships(Callback _callback)
			: base(Command.GetFriendships, _callback)
		{
			// The callback-only constructor selects the unfiltered request, since filter_type 0 is
			// never sent.
			filter_type = 0;
			filter_value = string.Empty;
		}
		public MessageGetFriendships(Callback _callback, int _filter_type, string _filter_value)
			: base(Command.GetFriendships, _callback)
		{
			filter_type = _filter_type;
			filter_value = _filter_value;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);

			// Both filter parameters are added only for type 1, and filter_value is appended as
			// stored, e.g. type 1 and "x" append &filter_type=1&filter_value=x.
			if (filter_type == 1)
			{
				url += string.Format("&filter_type={0}", filter_type);
				url += string.Format("&filter_value={0}", filter_value);
			}
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			Debug.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
			
			// These flags are set before the success check, so they describe the status code even
			// when the request failed; at most one is true.
			IsAlreadyFriend = (statusCode == StatusCode.ALREADY_FRIEND);
			IsNotFriend = (statusCode == StatusCode.NOT_FRIEND);
			IsAlreadyInviting = (statusCode == StatusCode.ALREADY_INVITING);
			IsAlreadyInvited = (statusCode == StatusCode.ALREADY_INVITED);
			IsTargetReachedMaxNumFriend = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			IsInviterReachedMaxNumFriend = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);


			if (!success)
			{
				return false;
			}

			List<FriendData> friends = new List<FriendData>();
			List<FriendData> inviting = new List<FriendData>();
			List<FriendData> invited = new List<FriendData>();
			List<FriendData> initial = new List<FriendData>();
			// In test mode nothing is parsed: all four lists end up empty and MyData is left
			// unset.
			if (!NetworkTest.IsTest)
			{
				if (!GetFriends(data, friends))
				{
					return false;
				}
				if (!GetInviting(data, inviting))
				{
					return false;
				}
				if (!GetInvited(data, invited))
				{
					return false;
				}
				// Initial is read only for filter_type 1, matching SendContent; for other types it
				// stays an empty list.
				if (filter_type == 1)
				{
					if (!GetInitial(data, initial))
					{
						return false;
					}
				}
				UserData myData;
				// MyData is parsed last, after every list, so it is assigned only when all four
				// lists parsed.
				if (!JsonHelper.FromJson<UserData>(data, out myData, "user"))
				{
					return false;
				}
				MyData = myData;
			}

			// The public lists are assigned together only after every parse succeeded, so callers
			// never see a mix from a failed reply.
			Friends = friends;
			Inviting = inviting;
			Invited = invited;
			Initial = initial;
			Debug.Log("Friends:" + Friends.Count);
			Debug.Log("Inviting:" + Inviting.Count);
			Debug.Log("Invited:" + Invited.Count);
			Debug.Log("Initial:" + Initial.Count);
			return true;
		}

		/// <summary>
		/// Appends one FriendData per entry of the "friends" array, marked STATUS_FRIEND. Each
		/// entry must hold a user object, a time string and an is_greeting integer. A null array
		/// adds nothing and returns true. A malformed entry returns false, but entries already
		/// appended stay in _list.
		/// </summary>
		protected bool GetFriends(IDictionary _data, List<FriendData> _list)
		{
			List<object> playerFriendsSource;
			if (!GetData(_data, "friends", out playerFriendsSource))
			{
				return false;
			}

			if (playerFriendsSource != null)
			{
				foreach (object _idata in playerFriendsSource)
				{
					IDictionary dicData = _idata as IDictionary;
					if (dicData == null)
					{
						Debug.LogWarning("wrong UserData");
						return false;
					}
					IDictionary userData = null;
					UserData user = null;
					if (!GetData(dicData, "user", out userData))
					{
						Debug.Log("error user");
						return false;
					}
					if (!JsonHelper.FromJson<UserData>(userData, out user))
					{
						Debug.Log("error");
						return false;
					}
					string date = null;
					if (!GetData(dicData, "time", out date))
					{
						Debug.Log("error time");
						return false;
					}

					// 挨拶した済みかどうか
					int tnt_greeting = 0;
					if(!GetData( dicData, "is_greeting",out tnt_greeting)){
						Debug.Log( "error greeting" );
						return false;
					}

					// Any non-zero is_greeting counts as greeted, e.g. 2 gives true and 0 gives
					// false.
					FriendData friend = new FriendData(user, FriendData.STATE.STATUS_FRIEND, date , (tnt_greeting != 0 ) );
					_list.Add(friend);
				}
			}
			return true;
		}
		
		/// <summary>
		/// Same parsing as GetFriends, but it reads the "inviting" array and marks each entry
		/// STATUS_INVITING.
		/// </summary>
		protected bool GetInviting(IDictionary _data, List<FriendData> _list)
		{
			List<object> playerFriendsSource;
			if (!GetData(_data, "inviting", out playerFriendsSource))
			{
				return false;
			}
			
			if (playerFriendsSource != null)
			{
				foreach (object _idata in playerFriendsSource)
				{
					IDictionary dicData = _idata as IDictionary;
					if (dicData == null)
					{
						Debug.LogWarning("wrong UserData");
						return false;
					}
					IDictionary userData = null;
					UserData user = null;
					if (!GetData(dicData, "user", out userData))
					{
						Debug.Log("error user");
						return false;
					}
					if (!JsonHelper.FromJson<UserData>(userData, out user))
					{
						Debug.Log("error");
						return false;
					}
					string date = null;
					if (!GetData(dicData, "time", out date))
					{
						Debug.Log("error time");
						return false;
					}
					// 挨拶した済みかどうか
					int tnt_greeting = 0;
					if(!GetData( dicData, "is_greeting",out tnt_greeting)){
						Debug.Log( "error greeting" );
						return false;
					}

					FriendData friend = new FriendData(user, FriendData.STATE.STATUS_INVITING, date,  (tnt_greeting != 0 ) );
					_list.Add(friend);
				}
			}
			return true;
		}
		
		/// <summary>
		/// Same parsing as GetFriends, but it reads the "invited" array and marks each entry
		/// STATUS_INVITED.
		/// </summary>
		protected bool GetInvited(IDictionary _data, List<FriendData> _list)
		{
			List<object> playerFriendsSource;
			if (!GetData(_data, "invited", out playerFriendsSource))
			{
				return false;
			}

			if (playerFriendsSource != null)
			{
				foreach (object _idata in playerFriendsSource)
				{
					IDictionary dicData = _idata as IDictionary;
					if (dicData == null)
					{
						Debug.LogWarning("wrong UserData");
						return false;
					}
					IDictionary userData = null;
					UserData user = null;
					if (!GetData(dicData, "user", out userData))
					{
						Debug.Log("error user");
						return false;
					}
					if (!JsonHelper.FromJson<UserData>(userData, out user))
					{
						Debug.Log("error");
						return false;
					}

					// 日付
					string date = null;
					if (!GetData(dicData, "time", out date))
					{
						Debug.Log("error time");
						return false;
					}

					// 挨拶した済みかどうか
					int tnt_greeting = 0;
					if(!GetData( dicData, "is_greeting",out tnt_greeting)){
						Debug.Log( "error greeting" );
						return false;
					}

					FriendData friend = new FriendData(user, FriendData.STATE.STATUS_INVITED, date , (tnt_greeting != 0 ) );
					_list.Add(friend);
				}
			}
			return true;
		}

		/// <summary>
		/// Unlike the other three readers, this one needs the "initial" key to be present, and its
		/// entries carry no time. Each entry gets an empty date and STATUS_INITIAL.
		/// </summary>
		protected bool GetInitial(IDictionary _data, List<FriendData> _list)
		{
			Debug.LogWarning("GetInitial");
			// An absent "initial" key fails the whole response, so a filter_type 1 reply must
			// include it.
			if(!IsKeyData( _data , "initial")){
				Debug.LogWarning("GetInitial IsKey false");
				return false;
			}
			List<object> playerFriendsSource;
			if (!GetData(_data, "initial", out playerFriendsSource))
			{
				Debug.LogWarning("GetInitial false");
				return false;
			}

			try{
			}catch( System.Exception e){
				Debug.LogWarning("GetInitial #Setup fail line= e="+e);
				return false;
			}
			if (playerFriendsSource != null)
			{
				foreach (object _idata in playerFriendsSource)
				{
					IDictionary dicData = _idata as IDictionary;
					if (dicData == null)
					{
						Debug.LogWarning("wrong UserData");
						return false;
					}
					IDictionary userData = null;
					UserData user = null;
					if (!GetData(dicData, "user", out userData))
					{
						Debug.Log("error user");
						return false;
					}
					if (!JsonHelper.FromJson<UserData>(userData, out user))
					{
						Debug.Log("error");
						return false;
					}

					// 日付
					string date = string.Empty;

					// 挨拶した済みかどうか
					int tnt_greeting = 0;
					if(!GetData( dicData, "is_greeting",out tnt_greeting)){
						Debug.Log( "error greeting" );
						return false;
					}

					FriendData friend = new FriendData(user, FriendData.STATE.STATUS_INITIAL, date, (tnt_greeting != 0 ) );
					_list.Add(friend);
				}
			}
			return true;
		}

	}
}
