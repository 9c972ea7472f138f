/*
 * Sends a request to put a skill into a chosen slot of one owned footballer by spending an item,
 * and stores the team, owned footballers and formation ids from the reply. The three request
 * values travel in a cRequestGiveSkill, built either by the caller or by the second constructor
 * from separate values. SendContent copies that object's fields into a dictionary.
 * CallbackNetworkContent runs the same three static parsers as the other item messages, in order,
 * and stops at the first that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{	
	/// <summary>
	/// Plain holder for the three request values; ToString wraps them in a lime color tag for log
	/// output.
	/// </summary>
	public class cRequestGiveSkill
	{
		public long user_footballer_id;
		public int item_id;
		public int skill_slot_number;
		
		public cRequestGiveSkill(long in_user_footballer_id, int in_item_id, int in_skill_slot_number){
			user_footballer_id = in_user_footballer_id;
			item_id            = in_item_id;
			skill_slot_number  = in_skill_slot_number;
		}
		public override string ToString ()
		{
			return "<color=lime>user_footballer_id = " + user_footballer_id + 
				" item_id = " + item_id + 
				" skill_slot_number = " + skill_slot_number + "</color>" ;
		}
	}
	
	public class MessageUseItemFootballerGiveSkill : Message
	{
		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }
		
		/// <summary>
		/// 送る権利があるデータ
		/// </summary>
		public cRequestGiveSkill RequestGiveSkill { get; private set; }
		
		/// <summary>
		/// Keeps a reference to the caller's object, so later changes to its public fields show up
		/// in the next send.
		/// </summary>
		public MessageUseItemFootballerGiveSkill (Callback in_callback, cRequestGiveSkill in_cRequestSkill, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog)
		{
			RequestGiveSkill = in_cRequestSkill;
			Debug.Log (RequestGiveSkill.ToString());
		}
		
		public MessageUseItemFootballerGiveSkill (Callback in_callback, long in_user_footballer_id, int in_item_id, int in_skill_slot_number, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog)
		{
			RequestGiveSkill = new cRequestGiveSkill(in_user_footballer_id,
			                                         in_item_id,
			                                         in_skill_slot_number);
			Debug.Log (RequestGiveSkill.ToString());
		}

		#region Overrided from Network.Message
		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(this.Command);
			// Only a missing request object blocks the send; unlike the sibling messages, an id of
			// 0 is posted as given.
			if (RequestGiveSkill != null) {
				data = new Dictionary<string, object> ();
				data.Add ("user_footballer_id", RequestGiveSkill.user_footballer_id);
				data.Add ("item_id", RequestGiveSkill.item_id);			
				data.Add ("skill_slot_number", RequestGiveSkill.skill_slot_number);			
			}
			else {
				return false;				
			}
			
			return true;
		}
		
		protected override bool CallbackNetworkContent (bool success, IDictionary data,StatusCode statusCode)
		{
			// The success flag is not read here; the result depends only on whether the three
			// helpers can parse data, and a false from any helper leaves the properties after it
			// untouched.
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
			
			// In test mode the team comes from TeamData.SetTest, and the response is not read at
			// all.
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
				// A non-dictionary entry logs a warning and fails the whole list. Mapped entries
				// are keyed by footballer.id, so a repeated id throws from Dictionary.Add.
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
			} 
			else {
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
				// Only the conversion loop is guarded. A value Convert.ToInt32 rejects, such as
				// "abc", is logged and returns false, while a false result from Message.GetData
				// fails earlier.
				try {
					foreach (var raw in rawData) {
						tmp.Add (Convert.ToInt32 (raw));
					}
				} catch (Exception e) {
					Debug.LogWarning ("wrong formation_ids idnt=[" + rawData + "] e=" + e);
					return false;
				}
				formations = tmp;
			} 
			else {
				formations = new List<int> ();
			}
			
			return true;
		}
		
		#endregion
	};

}// namespace Network
