/*
 * Fetches the user's tactical training states and returns one TrainingTeamState for each id known
 * to TacticalTrainingDataManager. GetTrainingTeamStates is public and static and needs only the
 * raw dictionary, so it can be called outside this message.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	//==================================================.
	// 戦術トレーニング状態取得.
	public class MessageGetTacticalTrainingStates : Message
	{
		public Dictionary<int, TrainingTeamState> States { get; private set; }

		public MessageGetTacticalTrainingStates(Callback callback, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetTacticalTrainingStates, callback, callbackErrorDialog)
		{
		}
		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam (Command);
			return true;
		}
		protected override bool CallbackNetworkContent (bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (!success) 
			{
				return false;
			}

			Dictionary<int, TrainingTeamState> states;
			if (!GetTrainingTeamStates (data, out states)) 
			{
				return false;
			}

			this.States = states;

			return true;
		}
		public static bool GetTrainingTeamStates (System.Collections.IDictionary data, out Dictionary<int, TrainingTeamState> states)
		{
			states = null;
			System.Collections.IDictionary stateDic;
			if (!GetData (data, "user_tactical_training_states", out stateDic)) 
			{
				return false;
			}

			var emptyDic = new Dictionary<int, TrainingTeamState>();
			// The loop runs over the known ids, not the server keys. An id the server omits gets a
			// fresh default state, and server keys that are not in AllIdnt are ignored.
			foreach (var id in TacticalTrainingDataManager.AllIdnt) 
			{
				// Ids are strings. Int32.Parse throws on one that is not numeric, and a repeated
				// id would make Add throw.
				int nation_id = System.Int32.Parse (id);

				TrainingTeamState team_state;
				if (!stateDic.Contains (id)) 
				{
					team_state = new TrainingTeamState (nation_id);
				}
				else if (!JsonHelper.FromJson (stateDic, out team_state, id)) 
				{
					return false;
				}
					
				emptyDic.Add (nation_id, team_state);
			}

			states = emptyDic;
			return true;
		}
	}
}
