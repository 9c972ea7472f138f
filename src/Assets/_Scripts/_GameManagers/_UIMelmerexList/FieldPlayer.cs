/*
 * Holds a field player's ten base parameters and the per-parameter bonuses that depend on where
 * the player stands. Positioning passes nine of them (Tactics is left out) to CalcBonus. CalcBonus
 * multiplies each by its position_bonus rate and adds one flat coach amount from CoachBonus; both
 * parts apply only on pitch slots 0–9. The coach switches and the nationality bonus are static and
 * shared by every FieldPlayer, so checkNationalityBonus must run before Positioning for a new
 * value to count.
 */
using UnityEngine;

/// <summary>
/// フィールドプレイヤーのパラメータ管理を行うクラス
/// ポジション (フォーメーションのポジションボーナス) とコーチシステム (キャプテン・スター・スーパーサブ・国籍) のボーナスを持つ
/// </summary>
public class FieldPlayer : Player
{
	/// <summary>
	/// positionID の特別な値
	/// </summary>
	public enum HISTORY
	{
		/// <summary>
		/// Slots 0–9 are on the pitch; slots 10 and above get neither position nor coach bonus.
		/// </summary>
		SUBSTITUTE_PLAYER = 10,		// ベンチ (PlayerPositionLabel.INDEX_START_BENCH)
	}

	// FPパラメータ
	public int ShotPower;	// kick
	public int Header;		// heading
	public int Agility;		// finish
	public int Assist;
	public int Control;
	public int Defense;
	public int Tactics;		// strategy
	public int Speed;
	public int Toughness;
	public int Stamina;

	// ボーナス (ポジション + コーチシステム)
	public int ShotBonus;
	public int HeaderBonus;
	public int AgilityBonus;
	public int AssistBonus;
	public int ControlBonus;
	public int DefenseBonus;
	public int SpeedBonus;
	public int ToughnessBonus;
	public int StaminaBonus;
	public int bonusTotal;
	public int bonusTypeRate;	// ポジション倍率の段階 (0:なし ～ 3:大)

	public int formationID;
	public bool isDragged;
	public bool isNoGame;		// 試合・チーム編成以外での表示
	public int PlayerPower;
	public int score;			// この試合での得点

	// コーチシステム
	public static bool isUseCaptainBonus;
	public static bool isUseStarPlayerBonus;
	public static bool isUseSuperSubBonus;
	public static bool isUseNationalityBonus;
	public static int _nationalityBonusID = -1;
	public static int nationalityBonus;

	private const int PARAM_NUM = 9;

	int[] _commonAbilities;
	/// <summary>
	/// The setter stores each element XORed with this component's instance ID, and the getter
	/// returns the stored array unchanged. Readers must XOR with GetInstanceID() again to recover
	/// the assigned numbers.
	/// </summary>
	public int[] commonAbilities {
		get { return this._commonAbilities; }
		set {
			this._commonAbilities = new int[value.Length];
			for (int i = 0; i < value.Length; i++) {
				this._commonAbilities[i] = value[i] ^ GetInstanceID();
			}
		}
	}

	int[] _ownedAbilities;
	public int[] ownedAbilities {
		get { return this._ownedAbilities; }
		set {
			this._ownedAbilities = new int[value.Length];
			for (int i = 0; i < value.Length; i++) {
				this._ownedAbilities[i] = value[i] ^ GetInstanceID();
			}
		}
	}

	/// <summary>
	/// ボーナス込みのパラメータ合計 (戦術を除く)
	/// </summary>
	public int Total {
		// bonusTotal already contains the coach amount once per parameter, so a coach amount of c
		// on a pitch slot raises Total by 9c.
		get { return getPlayerPower() + bonusTotal; }
	}

	/// <summary>
	/// ボーナス抜きのパラメータ合計 (戦術を除く)
	/// </summary>
	public int getPlayerPower()
	{
		return ShotPower + Header + Agility + Assist + Control + Defense + Speed + Toughness + Stamina;
	}

	#region コーチシステム

	/// <summary>
	/// コーチシステムを有効にして国籍ボーナスを消す
	/// </summary>
	public static void InitCoachSys()
	{
		isUseCaptainBonus = true;
		isUseStarPlayerBonus = true;
		isUseSuperSubBonus = true;
		isUseNationalityBonus = true;
		_nationalityBonusID = -1;
		nationalityBonus = 0;
	}

	/// <summary>
	/// 一番多い国籍の人数から国籍ボーナスを決める
	/// </summary>
	public static int checkNationalityBonus(int _nationalityCount, int _nationalityID)
	{
		// Both statics change for every FieldPlayer at once; bonuses already computed keep the old
		// value until Positioning runs again.
		_nationalityBonusID = _nationalityID;
		nationalityBonus = TeamManager.checkNationalityBonus(_nationalityCount, _nationalityID);
		return nationalityBonus;
	}

	private static int GetConstant(string _key)
	{
		return DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(_key).intValue;
	}

	/// <summary>
	/// 1パラメータ当たりのコーチシステムのボーナス
	/// </summary>
	private static int CoachBonus(long _id, long? _captainID, long? _starID, bool _superSub, int _nationalityID)
	{
		int bonus = 0;
		// Each rule is checked on its own, so a captain who is also the star player and a super
		// sub gets all three constants added together.
		if (isUseCaptainBonus && _captainID.HasValue && _captainID.Value == _id) {
			bonus += GetConstant("CAPTAIN_SYS_BONUS_POINTS");
		}
		if (isUseStarPlayerBonus && _starID.HasValue && _starID.Value == _id) {
			bonus += GetConstant("STAR_PLAYER_SYS_BONUS_POINTS");
		}
		if (isUseSuperSubBonus && _superSub) {
			bonus += GetConstant("SUPER_SUB_SYS_BONUS_POINTS");
		}
		if (isUseNationalityBonus && _nationalityID == _nationalityBonusID) {
			bonus += nationalityBonus;
		}
		return bonus;
	}

	/// <summary>
	/// ゴールキーパーのボーナス合計 (5パラメータ分)
	/// </summary>
	public static int GetGKBonusTotalPoint(TeamData _team, int _nationalityID)
	{
		// No position rate applies to the keeper; the flat coach amount is counted once for each
		// of five parameters, and never as a super sub.
		return CoachBonus(_team.goalKeeper, _team.captain_user_footballer_id, _team.star_player_user_footballer_id, false, _nationalityID) * 5;
	}

	/// <summary>
	/// フィールドプレイヤーのボーナス合計 (チームデータから)
	/// </summary>
	public static int GetBonusTotalPoint(OwnedFootballerData _data, TeamData _team, int _positionID, int _keeperDefense)
	{
		DynamicFootballerData d = _data.dynamicData;
		int[] bonus = CalcBonus(new int[] { d.kick, d.heading, d.speed, d.toughness, d.finish, d.assist, d.control, d.defense, d.stamina },
			_team.formation_id, _positionID,
			CoachBonus(_data.id, _team.captain_user_footballer_id, _team.star_player_user_footballer_id, false, _data.commonData.nationality_id));
		return bonus[PARAM_NUM];
	}

	#endregion

	#region ポジションボーナス

	/// <summary>
	/// ポジションボーナスのID (position_bonus.position_id), ピッチ外なら -1
	/// </summary>
	public int GetPositionBonusIdnt(int _positionID)
	{
		return GetPositionBonusId(formationID, _positionID);
	}

	private static int GetPositionBonusId(int _formationID, int _positionID)
	{
		// A formation id of 0 or less, a negative slot, or a slot of 10 or more has no bonus row.
		if (_formationID <= 0 || _positionID < 0 || _positionID >= (int)HISTORY.SUBSTITUTE_PLAYER) {
			return -1;
		}
		return Formation.GetPositionBonusId(_formationID, _positionID);
	}

	/// <summary>
	/// ポジションボーナスIDから Formation.BonusType を求める
	/// </summary>
	public static int getBonusType(int _bonusID)
	{
		return _bonusID - 1;
	}

	/// <summary>
	/// ボーナスを計算する
	/// _params: kick, heading, speed, toughness, finish, assist, control, defense, stamina の順
	/// 戻り値: 同じ順のボーナス, [9] に合計, [10] にポジション倍率の段階
	/// </summary>
	private static int[] CalcBonus(int[] _params, int _formationID, int _positionID, int _coachBonus)
	{
		int[] bonus = new int[PARAM_NUM + 2];
		int bonusID = GetPositionBonusId(_formationID, _positionID);
		if (bonusID < 0) {
			return bonus;
		}
		PositionBonusData data = PositionBonusDataManager.GetConstantData(bonusID);
		// With no row all rates are 0, which the loop treats as 1, so the player gets only the
		// coach amount.
		float[] rates = (data == null) ? new float[PARAM_NUM] : new float[] {
			data.kick, data.heading, data.speed, data.toughness, data.finish, data.assist, data.control, data.defense, data.stamina };
		float maxRate = 1f;
		for (int i = 0; i < PARAM_NUM; ++i) {
			float rate = (rates[i] > 0f) ? rates[i] : 1f;
			maxRate = Mathf.Max(maxRate, rate);
			// The product is truncated before the base is subtracted. For example, a parameter of
			// 40 at rate 1.5 with a coach amount of 3 gives 60 − 40 + 3 = 23.
			bonus[i] = (int)(_params[i] * rate) - _params[i] + _coachBonus;
			bonus[PARAM_NUM] += bonus[i];
		}
		// The tier follows the highest rate: up to 1.0 gives 0, up to 1.1 gives 1, up to 1.2 gives
		// 2, and above that 3.
		bonus[PARAM_NUM + 1] = (maxRate <= 1f) ? 0 : (maxRate <= 1.1f) ? 1 : (maxRate <= 1.2f) ? 2 : 3;
		return bonus;
	}

	/// <summary>
	/// 今のポジションでボーナスを付け直す
	/// </summary>
	public void Positioning()
	{
		Positioning(positionID, true, null);
	}

	public void Positioning(int _positionID, bool _save, bool? _change)
	{
		Positioning(_positionID, _save, _change, false);
	}

	/// <summary>
	/// _positionID に置いた時のボーナスを付ける
	/// _save: positionID を書き換える / _change: 入れ替えの試算 / _superSub: スーパーサブとして出る
	/// </summary>
	public void Positioning(int _positionID, bool _save, bool? _change, bool _superSub)
	{
		// When _save is false, positionID is kept, so the bonuses describe a trial slot without
		// moving the player.
		if (_save) {
			positionID = _positionID;
		}

		int coach = 0;
		// Coach bonuses need a team, a game or team-building view, and a pitch slot; otherwise
		// coach stays 0.
		if (hisTeam != null && !isNoGame && _positionID >= 0 && _positionID < (int)HISTORY.SUBSTITUTE_PLAYER) {
			TeamManager tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			// _superSub forces the bonus. Otherwise it applies only when _change is not true (null
			// or false), a TeamManager exists with isHalf set, and the team lists this player as a
			// super sub.
			bool superSub = _superSub || (_change != true && tm != null && tm.isHalf && hisTeam.isSuperSubList(this));
			coach = CoachBonus(NumberInTheClub, hisTeam.captainPlayerID, hisTeam.starPlayerID, superSub, nationalityID);
		}

		int[] bonus = CalcBonus(new int[] { ShotPower, Header, Speed, Toughness, Agility, Assist, Control, Defense, Stamina },
			formationID, _positionID, coach);
		ShotBonus = bonus[0];
		HeaderBonus = bonus[1];
		SpeedBonus = bonus[2];
		ToughnessBonus = bonus[3];
		AgilityBonus = bonus[4];
		AssistBonus = bonus[5];
		ControlBonus = bonus[6];
		DefenseBonus = bonus[7];
		StaminaBonus = bonus[8];
		bonusTotal = bonus[PARAM_NUM];
		bonusTypeRate = bonus[PARAM_NUM + 1];
	}

	#endregion

	#region 入れ替え

	/// <summary>
	/// チームの _positionID の枠に選手を入れる
	/// </summary>
	private static void PutIntoTheSlot(TeamManager _tm, Team _team, Player _player, int _positionID)
	{
		GameObject obj = _player.gameObject;
		// Below INDEX_START_BENCH a slot is on the pitch, below INDEX_START_RESERVER it is on the
		// bench (offset by INDEX_START_BENCH), and anything higher is a reserve. Labels and icons
		// are updated only for the pitch and the bench, and only when a TeamManager exists.
		if (_positionID < PlayerPositionLabel.INDEX_START_BENCH) {
			_team.fieldPlayers[_positionID] = obj;
			if (_tm != null) {
				_tm.fieldPlayersLabel[_positionID].text = obj.name;
				_tm.fieldPlayerIcons[_positionID].SetIcon(_player.positionCategory);
			}
		} else if (_positionID < PlayerPositionLabel.INDEX_START_RESERVER) {
			int index = _positionID - PlayerPositionLabel.INDEX_START_BENCH;
			_team.subPlayers[index] = obj;
			if (_tm != null) {
				_tm.subMembersLabel[index].text = obj.name;
				_tm.subMembersIcons[index].SetIcon(_player.positionCategory);
			}
		} else {
			_team.reserves[_positionID - PlayerPositionLabel.INDEX_START_RESERVER] = obj;
		}
	}

	/// <summary>
	/// 二人の選手の枠・位置を入れ替える
	/// </summary>
	private void SwapWith(Player _player, Vector3 _lastPos, Team _userTeam)
	{
		TeamManager tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
		int myPositionID = positionID;

		PutIntoTheSlot(tm, _userTeam, this, _player.positionID);
		PutIntoTheSlot(tm, _userTeam, _player, myPositionID);

		// チームデータの保存
		_userTeam.SaveUserTeamData();

		// ポジションIDを入れ替える
		positionID = _player.positionID;
		_player.positionID = myPositionID;

		// 選出リストの番号を入れ替える
		int index = startingListIndex;
		startingListIndex = _player.startingListIndex;
		_player.startingListIndex = index;

		// 位置を入れ替える
		transform.position = _player.transform.position;
		_player.transform.position = _lastPos;

		NotSelected();
	}

	/// <summary>
	/// ドラッグした選手を player のポジションに入れる (フィールドプレイヤー同士)
	/// </summary>
	public void DropIntoThePosition(FieldPlayer player, Vector3 lastPos, Team userTeam)
	{
		SwapWith(player, lastPos, userTeam);

		// The swap can change the captain category and the nationality majority, so both are
		// recomputed before any Positioning call reads them.
		userTeam.setCaptainCategory();
		Team.MaxNationality maxNationality = userTeam.GetMaxNationalityNum();
		checkNationalityBonus(maxNationality.num, maxNationality.nationarityID);
		// Every pitch player is repositioned because the shared nationality bonus may have
		// changed. The two swapped players are repositioned again because either may now be on the
		// bench.
		foreach (GameObject obj in userTeam.fieldPlayers) {
			obj.GetComponent<FieldPlayer>().Positioning();
		}
		Positioning();
		player.Positioning();
	}

	/// <summary>
	/// ベンチのフィールドプレイヤーとベンチのキーパーを入れ替える
	/// </summary>
	public void ChangeKeeperOnTheBench(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
	{
		SwapWith(keeper, lastPos, userTeam);
		Positioning();
	}

	#endregion
}
