/*
 * Holds the cup schedule rows, identified by cup number and phase, and answers queries over them:
 * all phases of a cup, the cup running at a given time, one cup and phase row, and which parallel
 * cup suits the current user's level. Each row turns its stored start and end strings into local
 * times by adding the offset held in the TIME_DIFFERENCE preference. It also builds display names
 * by filling placeholders from the user's hometown, area and block rows. Name building reads
 * GameStateManager.UserData, so results change once user data is present.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Globalization;

public class CupScheduleDataManager : DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>
{
	public CupScheduleDataManager () : base ("cup_schedules", 1)
	{

	}

	// マッチリストを作成
	public static CupScheduleData[] MakeMatchList (int _cup_number)
	{
		// Collects every phase row sharing the cup number, in table order; an unknown number gives
		// an empty array.
		List<CupScheduleData> 		list = new List<CupScheduleData>();
		
		foreach (CupScheduleData data in AllData) {
			if (data.cup_number == _cup_number) {
				list.Add(data);
			}
		}

		return list.ToArray();
	}

	// 開催中のデータを取得
	public static CupScheduleData GetOpeningData (DateTime _date)
	{
		// Returns the first row in table order whose isOpening window holds the time, or null when
		// no cup is running.
		foreach (CupScheduleData data in AllData) {
			if (data.isOpening (_date)) {
				return data;
			}
		}

		return null;
	}

	// 大会番号、フェイズ番号からデータを取得
	public static CupScheduleData GetData (int _cup_number, int _phase_number)
	{
		// Matches on both cup number and phase; the first match wins and null means the pair is
		// absent.
		foreach (CupScheduleData data in AllData) {
			if (data.cup_number == _cup_number && data.phase_number == _phase_number) {
				return data;
			}
		}
		
		return null;
	}

	// ユーザーのレベルに応じて返却する大会データを変更する
	public static int GetParallelAward (CupScheduleData _data)
	{
		// With no user data loaded the level stays 0, so only cups whose min_level is 0 or lower
		// can qualify.
		int		user_lv = 0;
		UserData	userData = GameStateManager.UserData.Value;
		if (userData != null) {
			user_lv = userData.level;
		}

		// 合計数
		int 				num = _data.parallel_max - _data.parallel_min + 1;
		List<int>			list = new List<int>();
		int 				index = 0;
		for (index = 0; index < num; index++) {
			list.Add(_data.parallel_min + index);
		}

		// 自分の大会に問題なければ返却する
		index = 0;
		CupScheduleData 	checkData = null;
		// Each candidate is judged by its phase 1 row. The loop stops at the first whose level
		// range holds the user, leaving checkData set, and otherwise clears it before the next
		// try.
		for (index = 0; index < num; index++) {
			// id番号を元にデータを引っ張る
			checkData = GetData(list[index], 1);

			// max_level 0 means no upper limit: a cup with min 10 and max 0 accepts level 10 and
			// above, while min 10 and max 20 turns away level 21.
			if (checkData.max_level == 0) {
				if (user_lv >= checkData.min_level) {
					break;
				}
			} else {
				if (user_lv >= checkData.min_level && user_lv <= checkData.max_level) {
					break;
				}
			}
			
			checkData = null;
		}
		// When no candidate fits, the first candidate, parallel_min, is the fallback: a level 5
		// user with every cup needing 10 gets cup 3 in the 3 to 5 example.
		if (checkData == null) {
			checkData = GetData(list[0], 1);
		}
		
		return checkData.cup_number;
	}
}

[System.Serializable]
public class CupScheduleData : DataBase.DataBasis
{
	#region Database

	readonly public int id;
	readonly public int cup_number; 							// 大会番号
	readonly public int disp_cup_number; 						// 表示用大会番号
	readonly public int phase_number; 							// フェイズ番号
	readonly public int next_cup_schedule_id;					// 次の大会ID
	readonly public int match_point_cost;						// マッチ開始必要マッチポイント
	readonly public string name;								// 名称
	readonly public string description; 						// 概要
	readonly public string icon; 								// アイコン
	readonly public string start_at; 							// 開始日時
	readonly public string end_at; 								// 終了日時
	readonly public int parallel_min; 							// 並列開催最小数
	readonly public int parallel_max; 							// 並列開催最大数
	readonly public int group_user_count; 						// グループ当たりのユーザー数
	readonly public int next_phase_ranking; 					// 進出順位ボーダー
	readonly public int rental_incentive_point; 				// レンタルインセンティブ
	readonly public int rental_scored_incentive_point;			// レンタルインセンティブ得点ボーナス
	readonly public int award_win_supporter_cnt; 				// 勝利時の取得サポーター数
	readonly public int award_lose_supporter_cnt; 				// 敗北時の取得サポーター数
	readonly public int award_draw_supporter_cnt; 				// 引き分け時の取得サポーター数
	readonly public int award_game_point; 						// 得点１点辺りの取得ゲームポイント
	readonly public int award_win_exp; 							// 勝利時の取得経験値
	readonly public int award_lose_exp; 						// 敗北時の取得経験値
	readonly public int award_draw_exp; 						// 引き分け時の取得経験値
	readonly public int award_finish_exp; 						// フェイズ終了時の取得経験値
	readonly public int max_games; 								// 最大試合回数
	readonly public int no_friend; 								// 「助っ人禁止」
	readonly public int max_level; 								// 参加必要なLevel最大
	readonly public int max_rarities; 							// 参加必要なRarity合計値
	readonly public int min_level; 								// 参加必要なLevel最小
	readonly public int deck_cost; 								// デッキCost
	readonly public int registration; 							// 大会予選免除が可能かどうか
	readonly public int max_duplicated_footballer; 				// フットボーラー重複して良い数
	readonly public int max_friends; 							// 最大助っ人数
	readonly public int max_reserves; 							// 最大予備メンバー数
	readonly public int min_barcode; 							// バーコードカードがToれる数の最小値
	readonly public int max_legend; 							// レジェンド化の最大値
	readonly public int nationality; 							// 国籍によってレジェンド化できるかどうか
	readonly public int nationality_foreigner; 					// 国籍によってレジェンド化できるかどうか
	readonly public int award_footballer1; 						// ステージごとの報酬選手1
	readonly public int award_footballer2; 						// ステージごとの報酬選手2
	readonly public int rare7_legend_num; 						// レアリティ７でなくてもレジェンド化させて使用する人数
	readonly public int rare6_legend_num; 						// レアリティ７でなくてもレジェンド化させて使用する人数
	readonly public int rare5_legend_num; 						// レアリティ７でなくてもレジェンド化させて使用する人数
	readonly public int japan_cup_flag; 						// 日本列島カップによるパーセント減算

	private CupScheduleData ()
	{
		// empty
	}

	protected CupScheduleData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion

	// 開催中かどうか判定する
	public bool isOpening (DateTime _date)
	{
		// Shifts both stored times by the TIME_DIFFERENCE offset; the start moment itself counts
		// as open and the end moment as closed.
		TimeSpan	time1 = _date - DateTime.Parse (start_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
		TimeSpan	time2 = DateTime.Parse (end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE"))) - _date;

		return (time1.TotalSeconds >= 0 && time2.TotalSeconds > 0);
	}

	// 終了日時から経過した時間を算出する
	public TimeSpan GetTimeSpanFromEnd (DateTime _date)
	{
		// Positive once the shifted end has passed, negative while the cup is still running or yet
		// to start.
		return _date - DateTime.Parse (end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
	}

	public string GetCupName (bool _hide_number = false)
	{
		string		name_str = name;
		// Placeholders are only filled when user data exists; otherwise the raw name, placeholders
		// included, is returned.
		UserData	userData = GameStateManager.UserData.Value;
		if (userData != null) {
			// The hometown leads to its area and the area to its block, so each lookup depends on
			// the row found before it.
			HometownData	townData = DataBase.ManagerBase<HometownDataManager, HometownData>.Get (userData.hometown_id);
			AreaData		areaData = DataBase.ManagerBase<AreaDataManager, AreaData>.Get (townData.area_id);
			BlockData		blockData = DataBase.ManagerBase<BlockDataManager, BlockData>.Get (areaData.block_id);

			if (_hide_number) {
				// Hiding the number removes the whole localized cup-number label built around the
				// placeholder, not just the placeholder, so no label text is left behind.
				name_str = name_str.Replace (string.Format (TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER")	,"$disp_cup_number"),string.Empty);
			} else {
				name_str = name_str.Replace ("$disp_cup_number", disp_cup_number.ToString ());
			}
			name_str = name_str.Replace ("$hometown_name", townData.name);
			name_str = name_str.Replace ("$area_name", areaData.name);
			name_str = name_str.Replace ("$block_name", blockData.name);
		}

		return name_str;
	}

	public string GetAwardName (bool _hide_number = false)
	{
		string		name_str = name;
		
		if (_hide_number) {
			name_str = name_str.Replace (string.Format (TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER")	,"$disp_cup_number"),string.Empty);
		} else {
			name_str = name_str.Replace ("$disp_cup_number", disp_cup_number.ToString ());
		}
		// Location placeholders are blanked rather than filled, so the award name does not depend
		// on the user.
		name_str = name_str.Replace ("$hometown_name", string.Empty);
		name_str = name_str.Replace ("$area_name", string.Empty);
		name_str = name_str.Replace ("$block_name", string.Empty);
		
		// The default template puts the name before the award label; a
		// CUP_LABEL_AWARD_REWARD_ORDER game constant can replace it, for example to swap the
		// order.
		string		str = "{0} {1}";
		if (GameConstantDataManager.ContainsId ("CUP_LABEL_AWARD_REWARD_ORDER")) {
			GameConstantData GameConstData = GameConstantDataManager.Get ("CUP_LABEL_AWARD_REWARD_ORDER");
			if (GameConstData != null)
				str = GameConstData.stringValue;
		}
		name_str = string.Format (str, name_str, TextDataManager.Change ("C_CUP_LABEL_AWARD_REWARD"));

		return name_str;
	}

	public string GetString_StartAt (bool in_isDrawYear = true, bool in_isDrawWeek = false)
	{
		// Converts the stored start into local time by adding the parsed TIME_DIFFERENCE offset,
		// the same shift the window checks use.
		DateTime dtime = DateTime.Parse (start_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));

		string date = string.Empty;
		if (in_isDrawYear)
		{
			date = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);

			if (in_isDrawWeek)
			{
				string week = "(" + dtime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				// The weekday comes from the ja-JP culture, so it is a Japanese short day name
				// whatever the device culture, and it goes in at a fixed character offset in the
				// formatted date.
				date = date.Insert(11, week);
			}
		} else
		{
			// Without the year, an empty string fills the year slot and the first character of the
			// result is then removed, so the weekday goes in at offset 6 instead of 11.
			date = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);

			if (in_isDrawWeek)
			{
				string week = "(" + dtime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				date = date.Remove(0,1);
				date = date.Insert(6, week);
			}else
			{
				date = date.Remove(0, 1);
			}
		}

		return date;
	}
	public string GetString_EndAt (bool in_isDrawYear = true, bool in_isDrawWeek = false)
	{
		// Mirrors the flagged GetString_StartAt, but formats the shifted end time.
		DateTime dtime = DateTime.Parse (end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));

		string date = string.Empty;
		if (in_isDrawYear)
		{
			date = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
			
			if (in_isDrawWeek)
			{
				string week = "(" + dtime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				date = date.Insert(11, week);
			}
		} else
		{
			date = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
			
			if (in_isDrawWeek)
			{
				string week = "(" + dtime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				date = date.Remove(0,1);
				date = date.Insert(6, week);
			}else
			{
				date = date.Remove(0, 1);
			}
		}

		return date;
	}

	/// <summary>
	/// A call with no arguments binds to this overload rather than the one with optional flags,
	/// since C# prefers the candidate that fills no defaults. The output matches that one's
	/// defaults of year shown and no weekday.
	/// </summary>
	public string GetString_StartAt ()
	{
		DateTime dtime = DateTime.Parse (start_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));

		return String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
	}
	
	public string GetString_EndAt ()
	{
		DateTime dtime = DateTime.Parse (end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
		
		return String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
	}

	public string GetString_StartAt2 ()
	{
		// Uses the night-cup date format key instead of the regular one; otherwise it works like
		// the parameterless GetString_StartAt.
		DateTime dtime = DateTime.Parse (start_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
		
		return String.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
	}
	
	public string GetString_EndAt2 ()
	{
		DateTime dtime = DateTime.Parse (end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
		
		return String.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
	}
}
