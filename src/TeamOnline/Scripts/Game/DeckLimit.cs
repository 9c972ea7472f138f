/*
 * Checks the player's deck against the limits of the current cup or night cup and against the
 * global legend cap. Set matchType and cup_schedule_id before Init, which loads at most one of the
 * two schedule records. Update recounts the team into the now* fields. IsLimitCheck recounts,
 * tests the rules in a fixed order and stops at the first breach; Refuse shows a warning dialog
 * and returns false.
 */
using UnityEngine;

/// <summary>
/// デッキ (スタメン＋ベンチ) の制限
/// カップ戦・ナイトカップの大会ごとの制限と、レジェンド選手の最大数を調べる
/// </summary>
public class DeckLimit
{
	public TeamManager teamManager;
	public TheGame.MatchType matchType;
	public int cup_schedule_id;
	public CupScheduleData _cupData;
	public bool award_check;	// 大会の参加レベルも調べる
	public bool match_mode;		// 試合前 (助っ人も数える)
	public int formation_id;

	// 表示用
	public int nowCost;			// 現在のトータルコスト
	public int nowMaxRarity;	// 現在の最大レア度
	public int nowBarcodeNum;	// 連動するカードの数
	public int nowLegendNum;	// 伝説のカードの枚数
	public int nowNationalityNum;	// 国籍が同じプレイヤーの数
	public int nowFriendPlayerNum;	// 助っ人の数
	public int nowDuplicatedNum;	// 同じ選手の重複数

	private NightCupScheduleData nightCupData;

	public void Init(TeamManager _teamManager)
	{
		teamManager = _teamManager;
		_cupData = null;
		nightCupData = null;
		// A schedule id of 0 or less loads no schedule data, so only the global legend cap is
		// checked.
		if (cup_schedule_id > 0)
		{
			if (matchType == TheGame.MatchType.NightRepresentationGame)
			{
				nightCupData = NightCupScheduleDataManager.Get(cup_schedule_id);
			}
			else
			{
				_cupData = CupScheduleDataManager.Get(cup_schedule_id);
			}
		}
	}

	/// <summary>
	/// 今のデッキの値を数えなおして、コストを表示する
	/// </summary>
	public void Update()
	{
		// 選手の読込が終わるまでは数えない
		if (teamManager == null || teamManager.playerTeam == null || teamManager.playerTeam.goalKeeper == null
			|| teamManager.playerTeam.fieldPlayers[TeamManager.FIELD_PLAYER_NUM - 1] == null)
		{
			// Returning here leaves the now* fields at their last full count (zero if there was
			// none), and IsLimitCheck goes on to test those.
			return;
		}
		Team team = teamManager.playerTeam;
		nowCost = team.GetMaxRearityCost();
		nowMaxRarity = team.GetMaxRearity();
		nowBarcodeNum = team.GetBarcodeFootBallerNum();
		nowLegendNum = team.GetLegendNum();
		nowNationalityNum = team.GetMaxNationalityNum().num;
		// Helpers are counted only before a match, so otherwise max_friends can never refuse.
		nowFriendPlayerNum = match_mode ? team.GetFriendPlayerNum() : 0;
		nowDuplicatedNum = team.GetNowDuplicatedNum();
		if (_cupData != null)
		{
			// The cost label is refreshed only for cups, not for night cups.
			teamManager.SetupCostLabel(nowCost, _cupData.deck_cost);
		}
	}

	/// <summary>
	/// 大会の制限を満たしているか
	/// </summary>
	public bool IsLimitCheck()
	{
		Update();
		if (_cupData != null)
		{
			// Each rule is skipped when its limit is 0 or less. For example, deck_cost 30 with
			// nowCost 32 refuses, while deck_cost 0 lets any cost through.
			if (_cupData.deck_cost > 0 && nowCost > _cupData.deck_cost)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_COST", _cupData.deck_cost);
			}
			if (_cupData.max_rarities > 0 && nowMaxRarity > _cupData.max_rarities)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_RARITY", _cupData.max_rarities);
			}
			if (_cupData.min_barcode > 0 && nowBarcodeNum < _cupData.min_barcode)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_BARCODE", _cupData.min_barcode);
			}
			if (_cupData.max_legend > 0 && nowLegendNum > _cupData.max_legend)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_LEGEND", _cupData.max_legend);
			}
			if (_cupData.nationality > 0 && nowNationalityNum < _cupData.nationality)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_NATIONALITY", _cupData.nationality);
			}
			// Counts as foreign everyone outside the largest same-nationality group among
			// FIELD_PLAYER_NUM field players plus the keeper. With 10 field players and 7 sharing
			// a nationality, 11 - 7 = 4 foreigners.
			if (_cupData.nationality_foreigner > 0 && TeamManager.FIELD_PLAYER_NUM + 1 - nowNationalityNum > _cupData.nationality_foreigner)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_FOREIGNER", _cupData.nationality_foreigner);
			}
			if (_cupData.max_friends > 0 && nowFriendPlayerNum > _cupData.max_friends)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_FRIEND", _cupData.max_friends);
			}
			if (_cupData.max_duplicated_footballer > 0 && nowDuplicatedNum > _cupData.max_duplicated_footballer)
			{
				return Refuse("C_DECK_LIMIT_MESSAGE_DUPLICATED", _cupData.max_duplicated_footballer);
			}
			if (award_check)
			{
				// min_level has no > 0 guard, so a value of 0 never refuses a non-negative level.
				int level = GameStateManager.UserData.Value.level;
				if (_cupData.max_level > 0 && level > _cupData.max_level)
				{
					return Refuse("C_DECK_LIMIT_MESSAGE_MAX_LEVEL", _cupData.max_level);
				}
				if (level < _cupData.min_level)
				{
					return Refuse("C_DECK_LIMIT_MESSAGE_MIN_LEVEL", _cupData.min_level);
				}
			}
		}
		// Night cups have only a legend limit here, and it is checked after any cup rules.
		if (nightCupData != null && nightCupData.max_legend > 0 && nowLegendNum > nightCupData.max_legend)
		{
			return Refuse("C_DECK_LIMIT_MESSAGE_LEGEND", nightCupData.max_legend);
		}
		// Runs even after every cup rule passes, so a tournament limit above the global cap cannot
		// raise it.
		return IsLegendMaxCheck();
	}

	/// <summary>
	/// レジェンド選手が最大数を超えていないか
	/// </summary>
	public bool IsLegendMaxCheck()
	{
		if (teamManager == null || teamManager.playerTeam == null)
		{
			return true;
		}
		// The global cap is read from constant data on every call.
		int max = GameConstantDataManager.GetConstantData("MAX_LEGEND_FOOTBALLER").intValue;
		// Recounts directly, so this works when called on its own without the full-team guard in
		// Update.
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		if (nowLegendNum > max)
		{
			return Refuse("C_DECK_LIMIT_MESSAGE_LEGEND", max);
		}
		return true;
	}

	/// <summary>
	/// レジェンドミッションのデッキにフォーメーションを保存する
	/// </summary>
	public bool SaveLegendFormationId()
	{
		TeamData legendTeam = GameStateManager.GetLegendTeamData();
		// Returns false without a dialog when there is no legend team or formation_id is not set.
		if (legendTeam == null || formation_id <= 0)
		{
			return false;
		}
		legendTeam.formation_id = formation_id;
		GameStateManager.SaveLegendTeamData(legendTeam);
		return true;
	}

	private bool Refuse(string _textId, int _limit)
	{
		Debug.Log("DeckLimit refused: " + _textId + " " + _limit);
		// The limit fills the {0} slot of the text; Refuse always returns false so callers can
		// return its result directly.
		DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change(_textId), _limit),
			SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0f, -1);
		return false;
	}
}
