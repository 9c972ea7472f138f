using System;
using UnityEngine;

/// <summary>
/// リーグの戦闘結果の履歴
/// シーズン毎に一回のみ作られ，すでに対戦の場合は結果が更新されます．
/// </summary>
[JsonSerializableAttribute]
public class LeagueMatchHistory : IDataAfterSetup
{
	/// <summary>
	/// どのリーグのデータか
	/// </summary>
	public readonly int league_id;
	/// <summary>
	/// 対戦のタイプ，大きく分けてフレンド,本物NPC,仮想NPCに分れます
	/// </summary>
	public readonly OpponentType opponent_type;
	/// <summary>
	/// 対戦のタイプによって，対戦した敵のユーザIDかNPCのテーブルID
	/// </summary>
	public readonly int opponent_id;
	/// <summary>
	/// 対戦相手の名前
	/// </summary>
	public readonly string opponent_name;
	/// <summary>
	/// 対戦相手のエンブレムID
	/// </summary>
	public readonly int opponent_emblem_id;
	/// <summary>
	/// ユーザの得失点
	/// </summary>
	public readonly int user_score;
	/// <summary>
	/// 敵の得失点
	/// </summary>
	public readonly int opponent_score;
	/// <summary>
	/// ユーザの得点を決めたFP選手の名前
	/// </summary>
	public readonly string user_scorer_footballer_name;
	/// <summary>
	/// 敵の得点を決めたFP選手の名前
	/// </summary>
	public readonly string opponent_scorer_footballer_name;
	/// <summary>
	/// この対戦結果が作られた日時
	/// </summary>
	public readonly string created_at;
	/// <summary>
	/// 読み込んだ date の値
	/// </summary>
	[JsonNonSerializedAttribute]
	public DateTime date;

	private LeagueMatchHistory() { }

	/// <summary>
	/// The local time is created_at plus the offset saved under TIME_DIFFERENCE; "09:00:00" adds
	/// nine hours. That key must hold a TimeSpan string, or TimeSpan.Parse throws FormatException.
	/// created_at is parsed with the current culture.
	/// </summary>
	public void AfterSetup() {
		date = DateTime.Parse(created_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
	}

	override public string ToString() {
		return Utility.ToDefaultString(this);
	}
}
