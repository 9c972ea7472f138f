/*
 * Sends the outcome of a tactical training session and reads back the training state, user data
 * and owned footballers, in that order, stopping at the first failure. Transaction status codes
 * are turned into flags before the success check. GetTrainingTeamState is public and static, and
 * MessageSaveTrainingMatch calls it too, so a change to it affects both messages.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 戦術トレーニング結果送信.
	/// </summary>
	public class MessageSaveTacticalTrainingState : Message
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
			/// <summary>
			/// Sent as given by the caller; nothing in this class computes or checks it.
			/// </summary>
			public int seconds_to_recover_training_point;
			public int experience;
			public int game_point;
			public int supporter_cnt;
		}
		
		public SendParameter Parameter
		{
			get;
			private set;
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
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="parameter">試合結果パラメータ</param>
		/// <param name="callback">コールバック</param>
		public MessageSaveTacticalTrainingState(Callback callback, SendParameter parameter)
			: base(Network.Command.SaveTacticalTrainingState, callback, null)
		{
			Parameter = parameter;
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
			// State is assigned only after this parse succeeds, so a failure keeps the old state.
			if(GetTrainingTeamState(data, out model_state) == false)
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

			return true;
		}

		/// <summary>
		/// Deserializes "user_tactical_training_state" and returns false, with state null, if that
		/// fails. In test mode it reads nothing and returns a TrainingTeamState built with the
		/// argument 1.
		/// </summary>
		public static bool GetTrainingTeamState(IDictionary data, out TrainingTeamState state)
		{
			state = null;
			
			if(NetworkTest.IsTest == false)
			{
				// 強化ステート
				TrainingTeamState model_state;
				if(JsonHelper.FromJson<TrainingTeamState>(data, out model_state, "user_tactical_training_state") == false)
				{
					return false;
				}
				
				state = model_state;
			}
			else
			{
				state  = new TrainingTeamState (1);
			}
			
			return true;
		}
	}
}
