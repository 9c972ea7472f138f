/*
 * Holds legend-mode state for the current and previous schedule and turns a finished match into a
 * hash. The DataSet methods copy server response dictionaries into local result dictionaries and
 * set the circle and stage counters. Those counters then choose the stage whose four mission types
 * CheckMissionSuccess looks up. SetMissionSuccess judges each mission by its ID range against the
 * match data held here. GetMissionResultHash writes that match data as JSON through LogInfoParam
 * and TextLoginfo, prefixes the cleared stage ID or 0, and returns a SHA-256 hex string.
 * LoginBonus is a separate holder of bonus lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Network;

/// <summary>
/// One circle's record, filled field by field by CircleDataSet or PreCircleDataSet from the
/// response entry under the same key; item_id is 0 when the response has no item.
/// </summary>
public class LegendCircleResult
{
     public int legend_circle_id;//周回のマスターID
     public int circle_number;//周回数
     public int legend_level;//周回時のレジェンドレベル
     public int item_id;//クリアーアイテム
     public int entry_viewed;//エントリー表示確認
     public int result_viewed;//リザルト表示確認
     public int sloat_flag;//クリア報酬抽選済みフラグ
     public int goal_diff;//得失点差
     public int win;//勝
     public int lose;//負
     public int draw;//引分

	public LegendCircleResult()
	{
	}
	
}

/// <summary>
/// One mission record, copied by MissionDataSet or PreMissionDataSet from the response entry under
/// the same key.
/// </summary>
public class LegendMissionResult
{	
	public int legend_circle_id;//レジェンド周回結果ID
    public int legend_mission_id;//レジェンド周回指令ID
    public int circle_number;//周回数
    public int mission_number;//ミッション(ステージ)数
     public int challenge_cnt;//挑戦回数
     public int success_cnt;//成功回数
	
	public LegendMissionResult()
	{
	}
	
}

public class LegendUserFootBallerPower
{	
	public int id;//FPのID
	public int type;//タイプ
	public int power;//power値
	
	public LegendUserFootBallerPower()
	{
	}
	
}

/// <summary>
/// Both correction holders create their fixed-length int array with the object: nine slots here and
/// five in GK_CorrectionParam, all zero until written.
/// </summary>
public class FP_CorrectionParam
{
    public int[] param = new int[9];
	
	public FP_CorrectionParam()
	{
	}
}
public class GK_CorrectionParam
{
	public int[] param = new int[5];

	public GK_CorrectionParam()
	{
	}
}

public class LegendInfo
{
	/// <summary>
	/// Exclusive bounds for mission type IDs in SetMissionSuccess. 1001–1099 are formation missions
	/// and 1101–1999 star-count missions. 2001–2099 are finish-pattern missions, where the ID minus
	/// 2000 is the pattern. 2101–2999 are skill missions, where the ID minus 2100 is the skill.
	/// </summary>
	const int FORMATION_START = 1000;
	const int FORMATION_END_STAR = 1100;
	const int STAR_END_FINISH = 2000;
	const int FINISH_END_SKILL = 2100;
	const int SKILL_END = 3000;

	// トップ画面の演出の結果 (CLegendAppearanceScene._callBack の in_index。0:エントリー演出)
	public static class STATE
	{
		public const int LEGEND_RESULT = 1;	// 前回のリザルト表示
		public const int NON = -1;			// 表示なし
	}
    /// <summary>
    /// A non-zero value marks a running schedule: GetNowCircleId and GetCircleNumber return 0 while
    /// this is 0, and Clear sets it back to 0.
    /// </summary>
    public int legend_schedule_id;//開催中のレジェンドモードのマスタID
	public int previous_legend_schedule_id;//前回ときのマスタID
	public int next_legend_schedule_id;//次回のマスタID
	public int legend_level;//現在のレベル
	public int pre_legend_level;//前回のレベル
	public int circle_now;//現在の周回数
	public int pre_circle_now;//前回の周回数


	public int stage_now;//現在のステージ数
	public int pre_stage_now;//前回のステージ数
	public int circle_id;//現在のCircle表示するための周回ID
	public int formation_id;//フォーメーションID
	public int rarity_sum;//レアリティの合計
	
	public int user_score;//ユーザースコア
	public int opponent_score;//相手のスコア

    /// <summary>
    /// Keyed as the response dictionary was keyed. GetNowCircleId and GetCircleNumber read the
    /// entry whose key equals Count, so with three entries keyed 1, 2, 3 they read key 3. If no key
    /// equals Count, the indexer throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, LegendCircleResult> legend_circle_result = new Dictionary<int, LegendCircleResult>();
    public Dictionary<int, LegendMissionResult> legend_mission_result = new Dictionary<int, LegendMissionResult>();
    /// <summary>
    /// Clear does not empty these two dictionaries, so PreCircleDataSet and PreMissionDataSet throw
    /// on a second call that brings any key already present.
    /// </summary>
    public Dictionary<int, LegendCircleResult> previous_legend_circle_result = new Dictionary<int, LegendCircleResult>();//前回参加時のサークル結果
    public Dictionary<int, LegendMissionResult> previous_legend_mission_result = new Dictionary<int, LegendMissionResult>();//前回参加時のサークルミッションリザルト

	public int stage_old = 1;
	/// <summary>
	/// Slot i of mission_id holds the stage's i-th mission type. Slot i of result_id holds that
	/// same ID when SetMissionSuccess judged it met, else 0. CheckMissionSuccess compares the two
	/// arrays slot by slot.
	/// </summary>
	public int[] mission_id = new int[4];
	public int[] result_id = new int[4];
	/// <summary>
	/// Stage master ID when all four missions are met, otherwise 0; it is the first part of the
	/// string hashed by GetMissionResultHash.
	/// </summary>
	public int result_mission_id;
	public bool f_stamp;
	/// <summary>
	/// Matched by SetMissionSuccess against finish-pattern and skill missions. Both lists are
	/// written in list order into the hashed JSON, so reordering them changes the hash.
	/// </summary>
	public List<int> finish_pattern_ids = new List<int>();
	public List<int> skill_ids = new List<int>();
	public int correctionValue;//調整値
	public bool plus_minus;
	public int TeamPower = 2600;//パワー合計
	public List<FP_CorrectionParam> FP_Param = new List<FP_CorrectionParam>();
	public GK_CorrectionParam GK_Param = new GK_CorrectionParam();

	public LegendMissionResult previous_mission = new LegendMissionResult();

	public LegendInfo()
	{
	}
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
	
	/// <summary>
	/// Resets the current run's IDs, counters, result dictionaries and match data. legend_level,
	/// the pre_ and previous_ fields, mission_id, result_id, result_mission_id and f_stamp keep
	/// their values. Emptying the dictionaries here keeps a later CircleDataSet or MissionDataSet
	/// from hitting keys left by an earlier load.
	/// </summary>
	public void Clear()
	{
        legend_schedule_id = 0;
        circle_now = 0;
		stage_now = 0;
		
		legend_circle_result.Clear();
		legend_mission_result.Clear();

		formation_id = 0;
		rarity_sum = 0;
		finish_pattern_ids.Clear();
		skill_ids.Clear();
		user_score = 0;
		opponent_score = 0;
	}
	/// <summary>
	/// Returns the circle ID of the entry at key Count, which is the latest circle when keys run
	/// 1..N. Returns 0 when no schedule is running or the dictionary is empty. Example: schedule 5
	/// with entries under keys 1 and 2 returns legend_circle_result[2].legend_circle_id.
	/// </summary>
	public int GetNowCircleId()
	{
		int cicle_cnt = this.legend_circle_result.Count;	//開催中リーグ判定
		if( this.legend_schedule_id != 0 && cicle_cnt > 0 )
		return this.legend_circle_result[cicle_cnt].legend_circle_id;
		return 0;
	}
	
	/// <summary>
	/// Same lookup as GetNowCircleId, but over the previous schedule's dictionary and gated by
	/// previous_legend_schedule_id.
	/// </summary>
	public int GetPreCircleId()
	{
		int cicle_cnt = this.previous_legend_circle_result.Count;	//開催中リーグ判定
		if( this.previous_legend_schedule_id != 0 && cicle_cnt > 0 )
			return this.previous_legend_circle_result[cicle_cnt].legend_circle_id;
		return 0;
	}
	
	/// <summary>
	/// Same gate and key-equals-Count lookup as GetNowCircleId, returning circle_number instead of
	/// the circle ID.
	/// </summary>
	public int GetCircleNumber()
	{
		int cicle_cnt = this.legend_circle_result.Count;	//開催中リーグ判定
		if( this.legend_schedule_id != 0 && cicle_cnt > 0 )
		return this.legend_circle_result[cicle_cnt].circle_number;
		return 0;
	}
	public int GetPreCircleNumber()
	{
		int cicle_cnt = this.previous_legend_circle_result.Count;	//開催中リーグ判定
		if( this.previous_legend_schedule_id != 0 && cicle_cnt > 0 )
			return this.previous_legend_circle_result[cicle_cnt].circle_number;
		return 0;
	}
	
	/// <summary>
	/// Reads the entry under key 0, unlike the other getters, which use key Count. It throws
	/// KeyNotFoundException if key 0 is absent, for example when the dictionary is empty after
	/// Clear.
	/// </summary>
	public int GetEntryFlag()
	{
		return this.legend_circle_result[0].entry_viewed;
	}

	/// <summary>
	/// Copies each response entry into a new LegendCircleResult under the same key and returns
	/// true; a null argument returns false and changes nothing. Every field except item_id is read
	/// with .Value, so a missing value throws InvalidOperationException, possibly after some
	/// entries were already added.
	/// </summary>
	public bool CircleDataSet(Dictionary<int, ResLegendCircleResult> temp_info )		//リザルトの情報をもとにレジェンドの情報をDictionaryに格納する
    {
        if ((temp_info == null))
        {
            return false;
        }
        this.circle_now = temp_info.Count;
        
        Debug.Log("<color=green>circle_now = </color>" + this.circle_now);
        foreach(int key in temp_info.Keys)
        {
            LegendCircleResult temp_result = new LegendCircleResult();
            Debug.Log("<color=green>key = </color>" + key);
            temp_result.legend_circle_id = temp_info[key].legend_circle_id.Value;
            temp_result.circle_number = temp_info[key].circle_number.Value;
            temp_result.legend_level = temp_info[key].legend_level.Value;
			// Overwritten on every pass, so legend_level ends up as the level of the last entry
			// enumerated.
			this.legend_level = temp_info[key].legend_level.Value;
			Debug.Log("<color=green>legend_level = </color>" + legend_level);
            if (!temp_info[key].item_id.HasValue)
            {
                temp_result.item_id = 0;
            }
            else
            {
                temp_result.item_id = temp_info[key].item_id.Value;
            }
            temp_result.entry_viewed = temp_info[key].entry_viewed.Value;
            temp_result.result_viewed = temp_info[key].result_viewed.Value;
            temp_result.sloat_flag = temp_info[key].slot_flg.Value;
            temp_result.goal_diff = temp_info[key].goal_diff.Value;
            temp_result.win = temp_info[key].win.Value;
            temp_result.lose = temp_info[key].lose.Value;
            temp_result.draw = temp_info[key].draw.Value;
            // Dictionary.Add throws ArgumentException if the key is already present, so the
            // dictionary must be empty or hold only other keys.
            this.legend_circle_result.Add(key, temp_result);
            temp_result = null;
        }
        return true;
    }

    /// <summary>
    /// Same copy as CircleDataSet, but into previous_legend_circle_result; it sets pre_circle_now
    /// and pre_legend_level and logs each field.
    /// </summary>
    public bool PreCircleDataSet(Dictionary<int, ResLegendCircleResult> temp_info)
    {
        if ((temp_info == null))
        {
            return false;
        }
        this.pre_circle_now = temp_info.Count;

        Debug.Log("<color=green>pre_circle_now = </color>" + this.pre_circle_now);
        foreach(int key in temp_info.Keys)
        {
            LegendCircleResult temp_result = new LegendCircleResult();
            Debug.Log("<color=green>key = </color>" + key);
            temp_result.legend_circle_id = temp_info[key].legend_circle_id.Value;
            temp_result.circle_number = temp_info[key].circle_number.Value;
            temp_result.legend_level = temp_info[key].legend_level.Value;
            this.pre_legend_level = temp_info[key].legend_level.Value;
            if (!temp_info[key].item_id.HasValue)
            {
                temp_result.item_id = 0;
            }
            else
            {
                temp_result.item_id = temp_info[key].item_id.Value;
            }
            temp_result.entry_viewed = temp_info[key].entry_viewed.Value;
            temp_result.result_viewed = temp_info[key].result_viewed.Value;
            temp_result.sloat_flag = temp_info[key].slot_flg.Value;
            temp_result.goal_diff = temp_info[key].goal_diff.Value;
            temp_result.win = temp_info[key].win.Value;
            temp_result.lose = temp_info[key].lose.Value;
            temp_result.draw = temp_info[key].draw.Value;
            Debug.Log("<color=lime>legend_circle_id = </color>" + temp_result.legend_circle_id);
            Debug.Log("<color=lime>circle_number = </color>" + temp_result.circle_number);
            Debug.Log("<color=lime>legend_level = </color>" + temp_result.legend_level);
            Debug.Log("<color=lime>entry_viewed = </color>" + temp_result.entry_viewed);
            Debug.Log("<color=lime>result_viewed = </color>" + temp_result.result_viewed);
            Debug.Log("<color=lime>sloat_flag = </color>" + temp_result.sloat_flag);
            Debug.Log("<color=lime>goal_diff = </color>" + temp_result.goal_diff);
            Debug.Log("<color=lime>win = </color>" + temp_result.win);
            Debug.Log("<color=lime>lose = </color>" + temp_result.lose);
            Debug.Log("<color=lime>draw = </color>" + temp_result.draw);
            Debug.Log("<color=lime>----------------------------------------------------------</color>");
            this.previous_legend_circle_result.Add(key, temp_result);
            temp_result = null;
        }
        return true;
    }

    /// <summary>
    /// Copies mission entries under their keys and sets stage_now to the entry count, which
    /// CheckMissionSuccess uses as the stage number. Example: three entries give stage_now 3, so
    /// stage 3 of the current circle is looked up. Null input returns false and changes nothing.
    /// </summary>
    public bool MissionDataSet(Dictionary<int, ResLegendMissionResult> temp_info)
    {
		if ((temp_info == null))
        {
            return false;
        }
        this.stage_now = temp_info.Count;
		
        Debug.Log("<color=lime>現在のステージ数 = </color>" + this.stage_now);
        foreach(int key in temp_info.Keys)
        {
            LegendMissionResult temp_result = new LegendMissionResult();
            Debug.Log("<color=lime>key = </color>" + key);
            temp_result.legend_circle_id = temp_info[key].legend_circle_id.Value;
            temp_result.legend_mission_id = temp_info[key].legend_mission_id.Value;
            temp_result.circle_number = temp_info[key].circle_number.Value;
            temp_result.mission_number = temp_info[key].mission_number.Value;
            temp_result.challenge_cnt = temp_info[key].challenge_cnt.Value;
            temp_result.success_cnt = temp_info[key].success_cnt.Value;
            this.legend_mission_result.Add(key, temp_result);
            temp_result = null;
        }
        return true;
    }

    /// <summary>
    /// Same copy into previous_legend_mission_result, setting pre_stage_now; Clear never empties
    /// that dictionary.
    /// </summary>
    public bool PreMissionDataSet(Dictionary<int, ResLegendMissionResult> temp_info)
    {
        if ((temp_info == null))
        {
            return false;
        }
        this.pre_stage_now = temp_info.Count;
		
        Debug.Log("<color=lime>pre_stage_now = </color>" + this.pre_stage_now);
        foreach(int key in temp_info.Keys)
        {
            LegendMissionResult temp_result = new LegendMissionResult();
            Debug.Log("<color=lime>key = </color>" + key);
            temp_result.legend_circle_id = temp_info[key].legend_circle_id.Value;
            temp_result.legend_mission_id = temp_info[key].legend_mission_id.Value;
            temp_result.circle_number = temp_info[key].circle_number.Value;
            temp_result.mission_number = temp_info[key].mission_number.Value;
            temp_result.challenge_cnt = temp_info[key].challenge_cnt.Value;
            temp_result.success_cnt = temp_info[key].success_cnt.Value;
            this.previous_legend_mission_result.Add(key, temp_result);
            temp_result = null;
        }
        return true;
    }


	/// <summary>
	/// Six params are written to JSON in a fixed order, CheckMissionSuccess sets result_mission_id,
	/// and that number is prepended to the JSON before UTF-8 encoding and SHA-256. Example: no
	/// cleared stage, formation 5, rarity sum 12, patterns [1,3], no skills and a 2–1 score hash
	/// the string
	/// 0{"formation_id":5,"rarity_sum":12,"finish_pattern_ids":[1,3],"skill_ids":[],"user_score":2,"opponent_score":1}.
	/// </summary>
	public string GetMissionResultHash()
	{
        TextLoginfo textLoginfo = new TextLoginfo();
		
		LogInfoParam formation_id_param = new LogInfoParam();
		LogInfoParam rarity_sum_param = new LogInfoParam();
		LogInfoParam finish_pattern_param = new LogInfoParam();
		LogInfoParam skill_id_param = new LogInfoParam();
		LogInfoParam user_score_param = new LogInfoParam();    
		LogInfoParam opponent_score_param = new LogInfoParam();
		
		formation_id_param.SetInfoParam("formation_id", LogInfoParam.TYPE_INT, string.Empty, this.formation_id);
		rarity_sum_param.SetInfoParam("rarity_sum", LogInfoParam.TYPE_INT, string.Empty, this.rarity_sum);
		finish_pattern_param.SetInfoParam("finish_pattern_ids", LogInfoParam.TYPE_ARREY, string.Empty, 0, this.finish_pattern_ids);
		skill_id_param.SetInfoParam("skill_ids", LogInfoParam.TYPE_ARREY, string.Empty, 0, this.skill_ids);
		user_score_param.SetInfoParam("user_score", LogInfoParam.TYPE_INT, string.Empty, user_score);
		opponent_score_param.SetInfoParam("opponent_score", LogInfoParam.TYPE_INT, string.Empty, opponent_score);
		
		// The order of these ParamAdd calls is the order of keys in the JSON, so changing it
		// changes the hash.
		textLoginfo.ParamAdd(formation_id_param);
		textLoginfo.ParamAdd(rarity_sum_param);
		textLoginfo.ParamAdd(finish_pattern_param);
		textLoginfo.ParamAdd(skill_id_param);
		textLoginfo.ParamAdd(user_score_param);
        textLoginfo.ParamAdd(opponent_score_param);
        // Must run before the next line, because it sets result_mission_id, which is read there.
        // It also overwrites mission_id, result_id and possibly f_stamp.
        this.CheckMissionSuccess();
        string result_json = this.result_mission_id + textLoginfo.TextLogToJson();
        Debug.Log("<color=lime>*******************result_json******************</color>");
        Debug.Log("<color=lime>Json = </color>" + result_json);
        
        byte[] hash_bytes = Utility.CalcSha256(Encoding.UTF8.GetBytes(result_json));
        string result_hash = Utility.BytesToHexString(hash_bytes);
                                               
		Debug.Log("<color=lime>Hash = </color>" + result_hash);
				
		return result_hash;
	}
	
	
	/// <summary>
	/// Loads the stage for the current circle ID and stage_now, copies its four mission types and
	/// lets SetMissionSuccess judge them, then requires every slot to match. Any mismatch sets
	/// result_mission_id to 0 and returns early. All four matching sets f_stamp and stores the
	/// stage ID.
	/// </summary>
	public void CheckMissionSuccess()
	{
		// GetNowCircleId gives 0 when no schedule is running or no circles are loaded, so the
		// circle dictionary must be filled first to look up a real circle.
		LegendMissionsData stage_data = LegendMissionsDataManager.GetStageData(this.GetNowCircleId(), this.stage_now);
		this.mission_id[0] = stage_data.mission_type_id1;
		this.mission_id[1] = stage_data.mission_type_id2;
		this.mission_id[2] = stage_data.mission_type_id3;
		this.mission_id[3] = stage_data.mission_type_id4;
		this.SetMissionSuccess();
		for(int i = 0; i < 4; i++)
		{
			if(this.mission_id[i] != this.result_id[i])
			{
				this.result_mission_id = 0;
				return;
			}
		}
		// f_stamp is only ever set to true here; the failure path leaves it as it was.
		this.f_stamp = true;
		this.result_mission_id = stage_data.id;
	}
	
	/// <summary>
	/// Decides each of the four slots by the range its mission type ID falls in: a met mission
	/// copies its ID into result_id, a missed one writes 0. An ID in no range leaves result_id[i]
	/// as the previous call left it. This includes values exactly on a bound, such as 1100, 2000,
	/// 3000 or 3100.
	/// </summary>
	public void SetMissionSuccess()
	{
		for(int i = 0; i < 4; i++)
		{
			Debug.Log("<color=lime>mission_id[i] = </color>" + this.mission_id[i]);
			// Formation and star-count missions are counted as met as soon as the stage has them;
			// no match data is checked in these two branches.
			if(mission_id[i] > FORMATION_START && mission_id[i] < FORMATION_END_STAR)
			{
				result_id[i] = mission_id[i];
				Debug.Log("<color=lime>フォーメーション成功</color>");
			}
			else if(mission_id[i] > FORMATION_END_STAR && mission_id[i] < STAR_END_FINISH)
			{
				result_id[i] = mission_id[i];
				Debug.Log("<color=lime>星数成功</color>");
			}
			else if(mission_id[i] > STAR_END_FINISH && mission_id[i] < FINISH_END_SKILL)
			{
				// A finish-pattern mission is met if any listed pattern plus 2000 equals the ID.
				// Example: mission 2005 with finish_pattern_ids [3,5] matches on 5; an empty list
				// leaves 0.
				result_id[i] = 0;
				foreach(int id in this.finish_pattern_ids)
				{
					Debug.Log("<color=lime>finish_pattern_ids = </color>" + id);
					if(mission_id[i] == (id + STAR_END_FINISH))
					{
						result_id[i] = mission_id[i];
						Debug.Log("<color=lime>フィニッシュパターン成功</color>");
					}
					else
					{
						Debug.Log("<color=led>フィニッシュパターン失敗</color>");
					}
				}
			}
			else if(mission_id[i] > FINISH_END_SKILL && mission_id[i] < SKILL_END)
			{
				// A skill mission is met if any skill ID plus 2100 equals the ID. Example: mission
				// 2112 is met only when skill_ids contains 12.
				result_id[i] = 0;
				foreach(int id in this.skill_ids)
				{
					Debug.Log("<color=lime>skill_ids = </color>" + id);
					int buf = id + FINISH_END_SKILL;
					Debug.Log("<color=lime>mission_id[i] = </color>" + mission_id[i]);
					Debug.Log("<color=lime>buf = </color>" + buf);
					if(mission_id[i] == buf)
					{
						result_id[i] = mission_id[i];
						Debug.Log("<color=lime>発動スキル成功</color>");
					}
					else
					{
						Debug.Log("<color=led>発動スキル失敗</color>");
					}
				}
			}
            else if (this.mission_id[i] == 3001)
            {
                // Win mission: the user must score strictly more, so a draw writes 0.
                if (this.user_score > this.opponent_score)
                {
                    result_id[i] = this.mission_id[i];
					Debug.Log("<color=lime>勝利成功</color>");
                }
                else
                {
                    result_id[i] = 0;
                }
            }
            else if ((this.mission_id[i] > 3100) && (this.mission_id[i] < 3400))
            {
                // Score missions are keyed by exact ID. 3101–3105 need a user_score of at least
                // the last digit. 3201–3203 allow the opponent at most the last digit minus one
                // goals. 3301–3304 need a margin of at least the last digit plus one. Example:
                // 3302 with a 4–1 score has margin 3 and is met.
                switch (this.mission_id[i])
                {
				case 3101:
                    if (this.user_score >= 1)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3102:
                    if (this.user_score >= 2)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3103:
                    if (this.user_score >= 3)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3104:
                    if (this.user_score >= 4)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3105:
                    if (this.user_score >= 5)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3201:
                    if (this.opponent_score == 0)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3202:
                    if (this.opponent_score <= 1)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
				case 3203:
                    if (this.opponent_score <= 2)
                    {
                        this.result_id[i] = this.mission_id[i];
                    }
                    else
                    {
                        this.result_id[i] = 0;
                    }
                    break;
                    case 3301:
				    
                        // The margin is user_score minus opponent_score, so a loss gives a
                        // negative margin and always fails.
                        if ((this.user_score - this.opponent_score) >= 2)
                        {
                            this.result_id[i] = this.mission_id[i];
                        }
                        else
                        {
                            this.result_id[i] = 0;
                        }
				    break;
				    
                    case 3302:
				    
                        if ((this.user_score - this.opponent_score) >= 3)
                        {
                            this.result_id[i] = this.mission_id[i];
                        }
                        else
                        {
                            this.result_id[i] = 0;
                        }
				    break;
				    
                    case 3303:
				    
                        if ((this.user_score - this.opponent_score) >= 4)
                        {
                            this.result_id[i] = this.mission_id[i];
                        }
                        else
                        {
                            this.result_id[i] = 0;
                        }
				    break;
				    
                    case 3304:
				    
                        if ((this.user_score - this.opponent_score) >= 5)
                        {
                            this.result_id[i] = this.mission_id[i];
                        }
                        else
                        {
                            this.result_id[i] = 0;
                        }
                    break;
				// Any other ID between 3101 and 3399 is treated as not met.
				default:
				    this.result_id[i] = 0;                    
  				break;
				}
			}
		}
	}
	
}

/// <summary>
/// One named value for TextLoginfo; param_type picks which of the three data fields TextLogToJson
/// writes.
/// </summary>
public class LogInfoParam
{
    public const int TYPE_STRING = 0;  // 文字データ
    public const int TYPE_INT = 1; // 数値データ
    public const int TYPE_ARREY = 2; // 整数配列データ
    public string param_name; // パラメータ名
    public int param_type; // パラメータタイプ（上記を参照していください）
    public string param_string_data; // 文字データ
    public int param_int_data; // 数値データ
    public List<int> param_intlist; // 数値配列データ
    
    public LogInfoParam()
    {
        this.param_name = string.Empty; // パラメータ名
        this.param_type = TYPE_STRING; // パラメータタイプ（上記を参照していください）
        this.param_string_data = string.Empty; // 文字データ
        this.param_int_data = 0; // 数値データ
        this.param_intlist = new List<int>(); // 数値配列データ
    }
    
    public void SetInfoParam(string _name,int _type,string _sData, int _iData)
    {
        this.param_name = _name; // パラメータ名
        this.param_type = _type; // パラメータタイプ（上記を参照していください）
        this.param_string_data = _sData; // 文字データ
        this.param_int_data = _iData; // 数値データ
    }
    
    /// <summary>
    /// Copies each int from _lData onto the end of param_intlist instead of replacing it, so
    /// calling this twice on one object joins both lists. A null _lData throws
    /// NullReferenceException in the foreach.
    /// </summary>
    public void SetInfoParam(string _name,int _type,string _sData, int _iData, List<int> _lData)
    {
        this.param_name = _name; // パラメータ名
        this.param_type = _type; // パラメータタイプ（上記を参照していください）
        this.param_string_data = _sData; // 文字データ
        this.param_int_data = _iData; // 数値データ
        
        foreach(int watch in _lData)
        {
            this.param_intlist.Add(watch);
        }
    }

}

public class TextLoginfo
{
    public List<LogInfoParam> pParam = new List<LogInfoParam>();
    
    public TextLoginfo()
    {
    }
    
    
    public void ParamAdd(LogInfoParam _log_info_param)
    {
        this.pParam.Add(_log_info_param);
    }
    
    /// <summary>
    /// Writes the params as one compact JSON object by string concatenation, with keys in insertion
    /// order and no spaces. Names and string data go between quotes as they are. Example:
    /// formation_id 5 (TYPE_INT) and skill_ids [3,7] (TYPE_ARREY) give
    /// {"formation_id":5,"skill_ids":[3,7]}; no params give {}.
    /// </summary>
    public string TextLogToJson()
    {
        string returnJson = string.Empty;
        
        returnJson += "{";
        Debug.Log("pParam.Count = " + this.pParam.Count);
        for(int i = 0; i < this.pParam.Count; i++)
        {
            returnJson += "\"";
            returnJson += this.pParam[i].param_name;
            returnJson += "\"";
            returnJson += ":";
            switch (this.pParam[i].param_type)
            {
            case LogInfoParam.TYPE_STRING:
                returnJson += "\"";
                returnJson += this.pParam[i].param_string_data;
                returnJson += "\"";
                break;
            case LogInfoParam.TYPE_INT:
                returnJson += this.pParam[i].param_int_data;
                break;
            case LogInfoParam.TYPE_ARREY:
                returnJson += "[";
                
                for(int j = 0; j < this.pParam[i].param_intlist.Count; j++)
                {
                    returnJson += this.pParam[i].param_intlist[j];
                    if(j + 1 < this.pParam[i].param_intlist.Count)
                    {
                        returnJson += ",";
                    }
                }
                
                returnJson += "]";
                break;
            }
            // A comma goes only between entries, never after the last one; the inner array loop
            // follows the same rule.
            if(i + 1 < this.pParam.Count)
            {
                returnJson += ",";
            }
        }
        returnJson += "}";

        return returnJson;
    }
}

/// <summary>
/// ログインボーナス
/// </summary>
public class LoginBonus
{
    public bool isBonus;    // ボーナスがあるか
    public int friendPoint; // 贈られたフレンドポイントの数
    public List<int> item_id; //贈られたアイテムの種類
    public List<int> item_amount; // 贈られたアイテムの数
    
    /// <summary>
    /// Both lists are created here, so a new bonus starts with empty, non-null lists.
    /// </summary>
    public LoginBonus()
    {
        item_id = new List<int>();
        item_amount = new List<int>();
    }
    
}
