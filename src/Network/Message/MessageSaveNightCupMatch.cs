/*
 * Sends a night cup match result, including the half-time scores and the helper footballers'
 * results, and reads back the user data, owned footballers and three bonus values. Transaction
 * codes are handled as in the other result messages. IsNotOpen comes from
 * MessageStartCupMatch.CheckNotOpen. Parsing stops at the first missing piece. The bonuses are
 * written last, into the static GameResultScreen.formationPrize, which is shared with the league
 * result message.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// 夜間リーグ試合結果送信.
	/// </summary>
	public class MessageSaveNightCupMatch : Message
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
			public int night_cup_schedule_id;
			public int opponent_id;
			/// <summary>
			/// These scores are sent alongside the final scores below.
			/// </summary>
			public int user_score_half;
			public int opponent_score_half;
			public int user_score;
			public int opponent_score;
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			public OwnedFootballerExperienceData[] experiences;
			/// <summary>
			/// Results for helper footballers, serialized as a JSON array.
			/// </summary>
			public HelperFootballerResultData[] helpers;
			public int tactical_training_id_1st;
			public int tactical_training_id_2nd;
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
		public MessageSaveNightCupMatch(Callback callback, SendParameter parameter)
			: base(Network.Command.SaveNightCupMatch, callback, null)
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
				// An already-committed transaction counts as success, and IsSuccess is overwritten
				// to agree.
				success = true;
				IsSuccess = success;
			}
			
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			// Uses the cup check, not the legend one, to decide whether the status means not open.
			IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);

			if(success == false)
			{
				return false;
			}
			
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
			
			// ボーナスカウント
			int bonus_supporter_count;
			// Each bonus key is required. If a later key is missing, formationPrize is left partly
			// updated, for example supporters new while money and exp are old.
			if(Message.GetData(data, "bonus_supporter_count", out bonus_supporter_count) == false)
			{
				return false;
			}
			GameResultScreen.formationPrize.supporters = bonus_supporter_count;
			int bonus_money;
			if(Message.GetData(data, "bonus_game_point", out bonus_money) == false)
			{
				return false;
			}
			GameResultScreen.formationPrize.money = bonus_money;
			int bonus_exp;
			if(Message.GetData(data, "bonus_experience", out bonus_exp) == false)
			{
				return false;
			}
			GameResultScreen.formationPrize.exp = bonus_exp;

			return true;
		}
	}
}
