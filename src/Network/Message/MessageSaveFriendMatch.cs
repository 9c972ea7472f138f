/*
 * Sends a friendly match result, tied to a transaction ID, and stores the refreshed user data and
 * owned footballers from the reply. SendContent serializes SendParameter whole.
 * CallbackNetworkContent first turns transaction status codes into flags, then parses user data
 * and then the footballer table, stopping at the first failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 対戦結果送信.
	/// </summary>
	public class MessageSaveFriendMatch : Message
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
			public OpponentType opponent_type;
			public int opponent_id;
			public int user_score;
			public int opponent_score;
			/// <summary>
			/// Nullable, so a result can be sent with no scorer ID; the name field beside it is
			/// sent either way.
			/// </summary>
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			/// <summary>
			/// Per-footballer experience entries, serialized as a JSON array.
			/// </summary>
			public OwnedFootballerExperienceData[] experiences;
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

		public LeagueMatchState State
		{
			get;
			private set;
		}

		public LeagueMatchHistory History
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
		public MessageSaveFriendMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveFriendMatch, callback, null)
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
			if(statusCode == StatusCode.TRANSACTION_ALREADY_COMMITTED)
			{
				// An already-committed transaction is treated as success, and IsSuccess is
				// overwritten to agree.
				success = true;
				IsSuccess = success;
			}

			// Set before the early return, so it is valid on a failed callback too.
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);

			if(success == false)
			{
				return false;
			}

			// お財布データ
			UserData userData;
			// If the footballer parse below fails, UserData has already been replaced while
			// OwnedFootballers keeps its old value.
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
