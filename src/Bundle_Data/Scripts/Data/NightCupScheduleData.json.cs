/*
 * Holds the night_cup_schedules rows: cup timing, cost, rewards and a name template. Methods on a
 * row test whether a moment lies inside its window and format its start and end for display. Every
 * time-based method first shifts the stored start_at or end_at by the PlayerPrefs TIME_DIFFERENCE
 * TimeSpan, so that value must be stored before any of them runs. The name methods fill the $
 * placeholders in name, taking the user's hometown, area and block names from other data managers.
 * The manager searches AllData linearly and returns the first match.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using UnityEngine;
using DataBase;

[Serializable]
public class NightCupScheduleData : DataBasis
{
	public readonly int id;
	public readonly int disp_night_cup_number;
	public readonly int next_night_cup_schedule_id;
	public readonly int match_point_cost;
	public readonly string name;
	public readonly string description;
	public readonly string icon;
	public readonly string start_at;
	public readonly string end_at;
	public readonly int group_user_count;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int max_games;
	public readonly int max_legend;

	NightCupScheduleData() {}
	protected NightCupScheduleData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	// 引数で渡した時間が指定したデータの開催期間かどうか
	public bool isOpening(DateTime _date)
	{
		// Uses the same rule as NightCupNewsScheduleDataManager.GetData: the start is inclusive
		// and the end exclusive after the shift.
		TimeSpan timeFromStart = _date - DateTime.Parse(this.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		TimeSpan timeFromEnd = DateTime.Parse(this.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - _date;
		if(timeFromStart.TotalSeconds >= 0 && timeFromEnd.TotalSeconds > 0)
		{
			return true;
		}
		return false;
	}

    public TimeSpan GetTimeSpanFromEnd(DateTime _date)
    {
		// Returns _date minus the shifted end, so the result is negative while the cup is still
		// running and positive after it ends. With the end at 22:00 and _date at 21:30, the result
		// is -30 minutes.
		return _date - DateTime.Parse(end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));

    }


	// Keywords
	// $hometown_name, $area_name, $block_name, $disp_cup_number
	public string GetCupName(bool _hide_number = false)
	{
		string str = name;
		
		// Without a UserData the placeholders are left in the returned text unchanged.
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null)
		{
			// Resolves hometown, then area, then block through the ids each record holds, so all
			// three tables must already be loaded.
			HometownData hometownData = HometownDataManager.Get(userData.hometown_id);
			AreaData areaData = AreaDataManager.Get(hometownData.area_id);
			BlockData blockData = BlockDataManager.Get(areaData.block_id);

			// Formats the cup-number label with the placeholder itself as its argument. When name
			// contains that label built around the placeholder, the whole label is removed, not
			// only the number.
			if (_hide_number)
				str = str.Replace(String.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number"), string.Empty);
			else
				str = str.Replace("$disp_cup_number", disp_night_cup_number.ToString());
			str = str.Replace("$hometown_name", hometownData.name);
			str = str.Replace("$area_name", areaData.name);
			str = str.Replace("$block_name", blockData.name);
		}
		
		return str;
	}
	
	public string GetAwardName(bool _hide_number = false)
	{
		// Takes the same number handling as GetCupName, but the place placeholders are always
		// removed instead of filled, so no UserData is needed.
		string str = name;
		if (_hide_number)
			str = str.Replace(String.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number"), string.Empty);
		else
			str = str.Replace("$disp_cup_number", disp_night_cup_number.ToString());
			
		str = str.Replace("$hometown_name", string.Empty);
		str = str.Replace("$area_name", string.Empty);
		str = str.Replace("$block_name", string.Empty);

		// The default format puts the cleaned name, a space and the reward label in that order. A
		// CUP_LABEL_AWARD_REWARD_ORDER constant, when it is present and non-null, replaces the
		// format and can reorder the two parts.
		string format = "{0} {1}";
		if (GameConstantDataManager.ContainsId("CUP_LABEL_AWARD_REWARD_ORDER"))
		{
			var label = GameConstantDataManager.Get("CUP_LABEL_AWARD_REWARD_ORDER");
			if (label != null)
			{
				format = label.stringValue;
			}
		}

		str = string.Format(format, str, TextDataManager.Change("C_CUP_LABEL_AWARD_REWARD"));
		return str;
	}
	
	// 開始日時を文字列で返す
	public string GetString_StartAt()
	{
		// C_CUP_VALUE_DATE receives year, month, day, hour and minute as arguments 0 to 4. A call
		// written as GetString_StartAt() binds to this parameterless overload, not to the one
		// whose parameters all have defaults.
		DateTime dateTime = DateTime.Parse(this.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		return String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
	}
	// 終了日時を文字列で返す
	public string GetString_EndAt()
	{
		DateTime dateTime = DateTime.Parse(this.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		return String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
	}

	// 開始日時を文字列で返す
	public string GetString_StartAt(bool in_isDrawYear = true, bool in_isDrawWeek = false)
	{
		// Only a call that passes at least one argument reaches this overload.
		DateTime dateTime = DateTime.Parse(this.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		string str = string.Empty;
		if(in_isDrawYear == true)
		{
			str = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			if(in_isDrawWeek == true)
			{
				// The weekday abbreviation always comes from the ja-JP culture, whatever the
				// device's culture is.
				string weekStr = "(" + dateTime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")\n";
				// Index 11 is a fixed character position in the formatted text. If the formatted
				// string is shorter than 11 characters, Insert throws ArgumentOutOfRangeException.
				str = str.Insert(11, weekStr);
			}
			else
			{
				str = str.Insert(11, "\n");
			}
		}
		else
		{
			// An empty string fills the year slot. Remove(0, 1) then drops the first character of
			// the result, and the break is inserted at index 6 instead of 11.
			str = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			if(in_isDrawWeek == true)
			{
				string weekStr = "(" + dateTime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")\n";
				str = str.Remove(0, 1);
				str = str.Insert(6, weekStr);
			}
			else
			{
				str = str.Remove(0, 1);
				str = str.Insert(6, "\n");
			}
		}
		return str;
	}

	// 終了日時を文字列で返す
	public string GetString_EndAt(bool in_isDrawYear = true, bool in_isDrawWeek = false)
	{
		DateTime dateTime = DateTime.Parse(this.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		string str = string.Empty;
		if(in_isDrawYear == true)
		{
			str = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			if(in_isDrawWeek == true)
			{
				// Unlike the start-time overload, the end-time weekday text has no trailing line
				// break.
				string weekStr = "(" + dateTime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				str = str.Insert(11, weekStr);
			}
			else
			{
				str = str.Insert(11, "\n");
			}
		}
		else
		{
			str = String.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
			if(in_isDrawWeek == true)
			{
				string weekStr = "(" + dateTime.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")) + ")";
				str = str.Remove(0, 1);
				str = str.Insert(6, weekStr);
			}
			else
			{
				str = str.Remove(0, 1);
				str = str.Insert(6, "\n");
			}
		}
		return str;
	}

	// 開始日時を文字列で返す
	public string GetString_StartAt2()
	{
		DateTime dateTime = DateTime.Parse(this.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		// Uses the C_NIGHT_CUP_VALUE_DATE text key instead of C_CUP_VALUE_DATE, with the same five
		// arguments.
		return String.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
	}
	// 終了日時を文字列で返す
	public string GetString_EndAt2()
	{
		DateTime dateTime = DateTime.Parse(this.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		return String.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
	}
	// " - "の後に表示したい場合用
	public string GetString_EndAt3()
	{
		DateTime dateTime = DateTime.Parse(this.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		// D2 pads each part to two digits, so 9:05 becomes "09:05".
		return string.Format("{0:D2}:{1:D2}", dateTime.Hour, dateTime.Minute);
	}
}

#region Manager
public class NightCupScheduleDataManager : ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>
{
    public NightCupScheduleDataManager() : base("night_cup_schedules"){}

    #region Get Custom
	// cup_numberに一致するデータを全てListにして返す
    public static NightCupScheduleData[] MakeMatchList(int _cup_number)
    {
        List<NightCupScheduleData> result = new List<NightCupScheduleData>();
        foreach(var pair in AllData)
        {
            if(pair.id == _cup_number) {
                result.Add(pair);
            }
        }
        return result.ToArray();
    }

    // 現在時刻(引数)の開催期間中のデータを返す(非開催中であればnullを返す)
    public static NightCupScheduleData GetOpeningData(DateTime _date)
    {
		// Returns the first row in AllData order whose isOpening is true.
		foreach(NightCupScheduleData nightcupScheduleData in AllData)
		{
			if(nightcupScheduleData.isOpening(_date) == true)
			{
				return nightcupScheduleData;
			}
		}
		return null;
    }

	/// <summary>
	/// _phase_number is not read. The result is the first row whose id equals _cup_number, or null.
	/// </summary>
	public static NightCupScheduleData GetData(int _cup_number, int _phase_number)
	{
		foreach(NightCupScheduleData nightcupScheduleData in AllData)
		{
			if(nightcupScheduleData.id == _cup_number)
			{
				return nightcupScheduleData;
			}
		}
		return null;
    }

    #endregion
}
#endregion
