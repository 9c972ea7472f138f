/*
 * Sends a training match result and reads back the training state, user data, owned footballers
 * and the list of next tactical training IDs. These are parsed in that order and the parse stops
 * at the first failure. The state is parsed through
 * MessageSaveTacticalTrainingState.GetTrainingTeamState. The ID list goes through GetIntTableData,
 * which turns a loose JSON list into List<int>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// 対戦結果送信.
	/// </summary>
	public class MessageSaveTrainingMatch : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// パラメータ構造体.
		/// </summary>
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public int tactical_training_id;
			public int experience;
			public int game_point;
			public int supporter_cnt;
			public Result result;
		}

		/// <summary>
		/// Draw and Lose continue numbering from Win = 1, so they take the values 2 and 3.
		/// </summary>
		public enum Result
		{
			Win = 1,
			Draw,
			Lose,
		}
		
		public SendParameter Parameter
		{
			get;
			private set;
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="parameter">試合結果パラメータ</param>
		/// <param name="callback">コールバック</param>
		public MessageSaveTrainingMatch(Callback callback, SendParameter parameter) 
			: base(Network.Command.SaveTrainingMatch, callback, null)
		{
			Parameter = parameter;
		}
		
		public bool IsInvalidTransaction
		{
			get;
			private set;
		}
		
		public TrainingTeamState State
		{
			get;
			private set;
		}
		
		public UserData UserData
		{
			get;
			private set;
		}
		
		public Dictionary<long, OwnedFootballerData> OwnedFootballers
		{
			get;
			private set;
		}
		
		public List<int> NextTraining
		{
			get;
			private set;
		}
	
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			data = JsonHelper.ToJson(Parameter);
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// トランザクション済み
			if (statusCode == StatusCode.TRANSACTION_ALREADY_COMMITTED)
			{
				// An already-committed transaction is treated as success, and IsSuccess is
				// overwritten to agree.
				success = true;
				IsSuccess = success;
			}
			
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			if(success == false)
			{
				return false;
			}
			
			// 強化ステート
			TrainingTeamState model_state;
			if( MessageSaveTacticalTrainingState.GetTrainingTeamState(data, out model_state) == false)
			{
				return false;
			}
			
			State = model_state;

			// お財布データ
			UserData userData;
			if(MessageGetUser.GetUserData(data, out userData) == false)
			{
				return false;
			}
			
			UserData = userData;
			
			// 保有ＦＰデータ
			Dictionary<long, OwnedFootballerData> model_footballers;
			if(MessageGetUserTeam.GetOwnedFootballerData(data, out model_footballers) == false)
			{
				return false;
			}
			
			OwnedFootballers = model_footballers;
			
			// TOP戦術トレ結果
			List<int> model_training;
			// The list is read under "next_tactical_training_ids", and NextTraining stays
			// unchanged if the read fails.
			if(GetIntTableData(data, "next_tactical_training_ids", out model_training) == false)
			{
				return false;
			}
			
			NextTraining = model_training;

			return true;
		}

		/// <summary>
		/// Reads a list under key and converts each element with Convert.ToInt32, so [3, "5"]
		/// becomes [3, 5]. It returns false if Message.GetData fails or if any element cannot be
		/// converted. In test mode it returns an empty list without reading data.
		/// </summary>
		public static bool GetIntTableData(IDictionary data,object key ,out List <int> table)
		{
			table = null;
			if(NetworkTest.IsTest == false)
			{
				List <object> tableData;
				if(Message.GetData(data, key, out tableData) == false)
				{
					return false;
				}

				if(tableData == null)
				{
					// A key that is present but holds null gives an empty list, not a failure.
					table = new List<int>();
				}
				else
				{
					List <int> newList = new List<int>();
					try
					{
						foreach (var oneData in tableData)
						{
							newList.Add( Convert.ToInt32(oneData));
						}
					}
					catch(Exception e)
					{
						Debug.LogWarning("wrong table key=[" + key + "] idnt=[" + tableData + "] e=" + e);
						return false;
					}
					
					table = newList;
				}
			}
			else
			{
				table = new List<int>();
			}

			return true;
		}
	}
}
