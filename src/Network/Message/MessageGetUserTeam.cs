/*
 * Requests a team under Command.GetUserTeam, either the player's own or another user's, optionally
 * for a given cup number. SendContent adds user_id and cup_number to the URL only when they are
 * non-zero. CallbackNetworkContent reads team data, owned footballers and formation ids, in that
 * order, through three public static helpers; MessagePlayGacha also calls GetTeamData. Parsing
 * stops at the first helper that fails, leaving later properties unset.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace Network
{
	public class MessageGetUserTeam : Message
	{
		/// <summary>
		/// Zero means no cup_number is sent. The constructors set it, and it stays publicly
		/// writable afterwards.
		/// </summary>
		public int Cup_Number;
		// 職員室追加
		public MessageGetUserTeam(Message.Callback callback , CallbackErrorDialog callbackErrorDialog = null)
		:this(callback , 0 , callbackErrorDialog)
		{}
		/// <summary>
		/// A targetUserId of 0 leaves user_id out of the URL, which the shortest constructor relies
		/// on.
		/// </summary>
		public MessageGetUserTeam(Message.Callback callback , int targetUserId , CallbackErrorDialog callbackErrorDialog = null)
			: base(Network.Command.GetUserTeam,callback,callbackErrorDialog)
		{
			this.TargetUserId = targetUserId;
			Cup_Number = 0;
		}
		// 職員室追加
		public MessageGetUserTeam(Message.Callback callback , int targetUserId, int cup_number ,CallbackErrorDialog callbackErrorDialog = null)
			: base(Network.Command.GetUserTeam,callback,callbackErrorDialog)
		{
			this.TargetUserId = targetUserId;
			Cup_Number = cup_number;
		}


		public int TargetUserId { get; private set; }
		
		public TeamData TeamData { get; private set; }

		/// <summary> 所有選手の情報リスト </summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary> フォーメーション配置リスト </summary>
		public List<int> Formations { get; private set; }

		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// 自分のチームが欲しいわけではない
			url = GetUrlWithStandardParam(Command);
			if (TargetUserId != 0)
			{
				// For example, TargetUserId 42 and Cup_Number 3 append &user_id=42&cup_number=3.
				url += String.Format("&user_id={0}", TargetUserId);
			}
			if( Cup_Number != 0 )
			{
				url += String.Format("&cup_number={0}", Cup_Number);
			}
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			TeamData teamData;
			if (!GetTeamData(data, out teamData))
			{
				return false;
			}
			this.TeamData = teamData;

			Dictionary<long, OwnedFootballerData> footballers;
			if (!GetOwnedFootballerData(data, out footballers))
			{
				return false;
			}
			this.OwnedFootballers = footballers;

			List<int> formations;
			if (!GetFormationData(data, out formations))
			{
				return false;
			}
			this.Formations = formations;

			return true;
		}

		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			team = null;
			
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out team, "user_team"))
				{
					return false;
				}
			}
			else
			{
				// Under NetworkTest.IsTest the team comes from TeamData.SetTest instead of the
				// response.
				team = new TeamData().SetTest();
			}
			
			return true;
		}

		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			
			if (!NetworkTest.IsTest)
			{
				List<object> footballerList;
				if (!GetData(data, "user_footballers", out footballerList))
				{
					return false;
				}
				
				var fb = new Dictionary<long, OwnedFootballerData>();
				foreach (object footballerSource in footballerList)
				{
					IDictionary footballer = footballerSource as IDictionary;
					if (footballer == null) {
						Debug.LogWarning ("wrong footballerSource");
						return false;
					}

					OwnedFootballerData footballerData;
					if (!JsonHelper.FromJson(footballer, out footballerData))
					{
						return false;
					}
					// Keyed by footballerData.id. Dictionary.Add throws if two footballers share
					// an id, and nothing here catches that.
					fb.Add(footballerData.id, footballerData);
				}
				footballers = fb;
			}
			else
			{
				// テスト用データ
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			
			return true;
		}

		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;
			if (!NetworkTest.IsTest)
			{
				List<object> formationList;
				if (!GetData(data, "formation_ids", out formationList))
				{
					return false;
				}
				
				var ff = new List<int>();
				// Convert.ToInt32 accepts boxed numbers and numeric strings, and turns a null
				// element into 0. For example, [1, "2", 3.6] gives {1, 2, 4}. Anything it rejects
				// is logged, and the method returns false with formations null.
				try {
					foreach (object source in formationList)
					{
						ff.Add(Convert.ToInt32(source));
					}
				} catch (Exception e) {
					Debug.LogWarning("wrong formation_ids idnt=[" + formationList + "] e=" + e);					
					return false;
				}
				formations = ff;
			}
			else
			{
				// テスト用データ
				formations = new List<int>();
			}
			return true;
		}
	}
}
