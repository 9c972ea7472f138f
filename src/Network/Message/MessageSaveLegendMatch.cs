/*
 * Sends a legend match result and reads back the user data and owned footballers. It handles
 * transaction codes the same way as the other result messages. It also asks
 * MessageStartLegendMatch.CheckNotOpen whether the status code means the event is not open, and
 * stores the answer in IsNotOpen. Both flags are set before the success check, so they hold even
 * when the callback returns false.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// Legend戦の結果.
	/// </summary>
	public class MessageSaveLegendMatch : Message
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
			public int legend_schedule_id;
			public string legend_mission_result;
			public int formation_id;
			public int rarity_sum;
			/// <summary>
			/// Both ID arrays are serialized as JSON lists inside the request body.
			/// </summary>
			public int[] finish_pattern_ids;
			public int[] skill_ids;
			public int user_score;
			public int opponent_score;
			public OwnedFootballerExperienceData[] experiences;
			public int legend_level;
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

		public bool IsNotOpen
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
		public MessageSaveLegendMatch(Callback callback, SendParameter parameter)
			: base(Network.Command.SaveLegendMatch, callback, null)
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
			// Uses the check from the start message, so both messages classify status codes the
			// same way.
			IsNotOpen = MessageStartLegendMatch.CheckNotOpen(statusCode);
			
			if(success == false)
			{
				return false;
			}
			
			// お財布データ
			UserData userData;
			// User data is parsed before footballers, so a footballer failure leaves UserData
			// already replaced.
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
	}
}
