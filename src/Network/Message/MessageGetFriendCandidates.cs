/*
 * Asks the server for users who could be added as friends, filtered by a type and a value given at
 * construction, and collects them as UserData. SendContent adds both to the base-param URL.
 * CallbackNetworkContent first records which friend-related status code came back, then on success
 * parses the friend_candidates array.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetFriendCandidates : Message
	{
		public List<UserData> Candidates { get; private set; }
		public int Type { get; private set; }
		public string Param { get; private set; }
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }


		public MessageGetFriendCandidates(Callback _callback, int _type, string _value)
			: base(Command.GetFriendCandidates, _callback)
		{
			Type = _type;
			Param = _value;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);

			// Type and Param are placed into the query exactly as stored, e.g. type 2 and value
			// "abc" append &type=2&value=abc.
			url += string.Format("&type={0}&value={1}", Type, Param);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			Debug.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
			
			// These flags are set before the success check, so they reflect the status code on
			// both success and failure; each is true only for its own code.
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
			
			List<UserData> candidates = new List<UserData>();
			if (NetworkTest.IsTest)
			{
				
			}
			else
			{
				List<object> candidatesSource;
				if (!GetData(data, "friend_candidates", out candidatesSource))
				{
					return false;
				}
				// A null candidate array gives an empty Candidates list instead of a failure.
				if (candidatesSource != null)
				{
					foreach (object _idata in candidatesSource)
					{
						IDictionary dicData = _idata as IDictionary;
						if (dicData == null)
						{
							Debug.LogWarning("wrong UserData");
							// A non-dictionary entry fails the whole response; candidates gathered
							// so far are discarded.
							return false;
						}
						UserData user;
						if (!JsonHelper.FromJson<UserData>(dicData, out user))
						{
							Debug.Log("error");
							return false;
						}
						candidates.Add(user);
					}
				}
			}
			
			// Candidates is assigned only after every entry has parsed, so a failed parse leaves
			// it unset.
			Candidates = candidates;
			Debug.Log("Candidates:" + Candidates.Count);
			return true;
		}
	}
}
