/*
 * Asks the server to remove a skill from one owned footballer by spending an item, then stores the
 * team, owned footballers and formation ids from the reply. The constructor sets the two ids, and
 * SendContent posts them as a dictionary. CallbackNetworkContent runs the three static parsers in
 * order and stops at the first that fails, so later properties keep their earlier values. The
 * parsers are public and static, so other code can apply them to any response dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageUseItemFootballerDelSkill : Message
	{
		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }
		
		/// <summary>
		/// Public and writable, so a change made before the send alters the request; 0 blocks the
		/// send entirely.
		/// </summary>
		public long user_footballer_id;
		public int           item_id;
		
		public MessageUseItemFootballerDelSkill (Callback in_callback, long in_user_footballer_id, int in_item_id, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetUseItemFootballerDelSkill, in_callback, callbackErrorDialog)
		{
			user_footballer_id = in_user_footballer_id;
			item_id            = in_item_id;
			Debug.Log ("<color=lime>user_footballer_id = " + user_footballer_id + "</color>");			
		}

		#region Overrided from Network.Message
		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(this.Command);
			// A footballer id of 0 makes the method return false before any body is built.
			if (user_footballer_id != 0) {
				data = new Dictionary<string, object> ();
				data.Add ("user_footballer_id", user_footballer_id);
				data.Add ("item_id", item_id);			
			}
			else {
				return false;				
			}
			
			return true;
		}
		
		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			TeamData team;
			if (!GetTeamData (data, out team)) {
				return false;
			}
			this.TeamData = team;
			
			Dictionary<long, OwnedFootballerData> footballers;
			if (!GetOwnedFootballerData (data, out footballers)) {
				return false;
			}
			OwnedFootballers = footballers;
			
			List<int> formations;
			if (!GetFormationData (data, out formations)) {
				return false;
			}
			Formations = formations;
			
			return true;
		}
		#endregion	
		
		#region
		public static bool GetTeamData (IDictionary data, out TeamData team)
		{
			team = null;
			
			if (!NetworkTest.IsTest) {
				if (!JsonHelper.FromJson (data, out team, "user_team")) {
					return false;
				}
			} else {
				team = new TeamData ().SetTest ();
			}
			
			return true;
		}
		
		public static bool GetOwnedFootballerData (IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			
			if (!NetworkTest.IsTest) {
				List<object> footballerSource;
				if (!Message.GetData (data, "user_footballers", out footballerSource)) {
					return false;
				}
				
				Dictionary<long, OwnedFootballerData> tmp = new Dictionary<long, OwnedFootballerData> ();
				// Each element must be a dictionary, and one bad element fails the whole list
				// rather than being skipped. Entries are keyed by footballer.id, and a repeated id
				// makes Dictionary.Add throw, which this method does not catch.
				foreach (var o in footballerSource) {
					var childData = o as IDictionary;
					if (childData == null) {
						Debug.LogWarning ("wrong footballerSource");
						return false;
					}
					
					OwnedFootballerData footballer;
					if (!JsonHelper.FromJson (childData, out footballer)) {
						return false;
					}
					tmp.Add (footballer.id, footballer);
				}
				footballers = tmp;
			} else {
				footballers = new Dictionary<long, OwnedFootballerData> ();
			}
			
			return true;
		}
		
		public static bool GetFormationData (IDictionary data, out List<int> formations)
		{
			formations = null;
			
			if (!NetworkTest.IsTest) {
				List<object> rawData;
				if (!Message.GetData (data, "formation_ids", out rawData)) {
					return false;
				}
				
				List<int> tmp = new List<int> ();
				// Convert.ToInt32 accepts boxed numbers and numeric strings and rounds fractions
				// to even, so [4, "7", 2.5] becomes [4, 7, 2]. Text such as "x" throws, and the
				// method returns false.
				try {
					foreach (var raw in rawData) {
						tmp.Add (Convert.ToInt32 (raw));
					}
				} catch (Exception e) {
					Debug.LogWarning ("wrong formation_ids idnt=[" + rawData + "] e=" + e);
					return false;
				}
				formations = tmp;
			} else {
				formations = new List<int> ();
			}
			
			return true;
		}
		
		#endregion
	}
}
