/*
 * Posts a cup match result built from SendParameter and, on success, reads back the user data, the
 * owned footballers and the match bonuses. SendContent converts the whole parameter struct into
 * the request body. CallbackNetworkContent sets the status flags first, then parses the response
 * in order and stops at the first missing piece.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
public class MessageSaveCupMatch : Network.Message
{

	public MessageSaveCupMatch(Callback callback, SendParameter parameter)
		: base(Network.Command.SaveCupMatch, callback)
	{
		Parameter = parameter;
	}

	/// <summary>
	/// 送信パラメータ
	/// </summary>
	public SendParameter Parameter{ get; private set; }

	#region Callback flags
	// 処理済みトランザクション
	public bool IsInvalidTransaction {get;private set;}
    // まだ試合は始まっていません
    public bool IsNotOpen { get; private set; }
	#endregion
	/// <summary>
	/// ユーザーデータ
	/// </summary>
	public UserData UserData { get; private set; }
	/// <summary>
	/// ユーザー選手情報
	/// </summary>
	/// <value>The owned footballers.</value>
	public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

	/// <summary>
	/// Make send content. この方法は、サブクラスを再定義する必要はありません
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="data">data.</param>
	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(Parameter);
		return true;
	}

	/// <summary>
	/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
	/// </summary>
	/// <returns>The network content.</returns>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="data">data</param>
	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		// A transaction the server reports as already committed is treated as success, so a resent
		// result still goes on to parse the response.
		switch (statusCode) 
		{
		// 処理済みトランザクション
		case StatusCode.TRANSACTION_ALREADY_COMMITTED:
			success = true;
			IsSuccess = success;
			break;
		}

		// 処理済みトランザクション
		IsInvalidTransaction = statusCode == StatusCode.TRANSACTION_NOT_FOUND;
		// Both flags are set before the success check, so they can be read even when the call
		// fails.
		IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);
		if (!success) {
			return false;
		}

		//ユーザーデータの取得
		UserData data_uMoney;
		if (!MessageGetUser.GetUserData(data, out data_uMoney))
		{
			return false;
		}
		this.UserData = data_uMoney;

		// 選手一覧の取得
		// --------------------------
		Dictionary<long, OwnedFootballerData> data_footBallers;
		if (!MessageGetUserTeam.GetOwnedFootballerData(data, out data_footBallers))
		{
			return false;
		}
		OwnedFootballers = data_footBallers;

		// 成長ボーナス(応援者を含む)取得
		// --------------------------
		int outGrowPoint;
		if(!GetData(data, "bonus_supporter_count", out outGrowPoint))
		{
			return false;
		}
		// The three bonuses are written into the shared GameResultScreen.formationPrize rather
		// than kept on this message. If a later key is missing, the earlier values have already
		// been written there before the method returns false.
		GameResultScreen.formationPrize.supporters = outGrowPoint;

		int outBonusMoney;
		if(!GetData(data, "bonus_game_point", out outBonusMoney))
		{
			return false;
		}
		GameResultScreen.formationPrize.money = outBonusMoney;

		int outBonusExp;
		if(!GetData(data, "bonus_experience", out outBonusExp))
		{
			return false;
		}
		GameResultScreen.formationPrize.exp = outBonusExp;

		return true;
	}

	/// <summary>
	/// Send parameter
	/// </summary>
	[JsonSerializable]
	public struct SendParameter
	{
		public string transaction_id;
		public int cup_schedule_id;
		public int opponent_id;
		public int user_score_half;
		public int opponent_score_half;
		public int user_score;
		public int opponent_score;
        /// <summary>
        /// The scorer ids are nullable, so the scorer id for either side can be sent as null.
        /// </summary>
        public long? user_scorer_footballer_id;
		public string user_scorer_footballer_name;
        public long? opponent_scorer_footballer_id;
		public string opponent_scorer_footballer_name;
		/// <summary>
		/// experiences and helpers are arrays of per-footballer result records sent along with the
		/// scores.
		/// </summary>
		public OwnedFootballerExperienceData[] experiences;
		public HelperFootballerResultData[] helpers;
		public int tactical_training_id_1st;
		public int tactical_training_id_2nd;
		public CheatData cheatData;
	}
}
}
