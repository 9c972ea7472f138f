/*
 * Runs one simulated match over two presses of the start button. For the first half it sends the
 * server's begin-transaction and start messages, takes the match cost, resets the players and
 * resolves the first-half attacks into GameResult.FirstHalfResults before the cut scene plays. For
 * the second half it resolves attacks from minute 45 and sends a save message for the mode. On
 * success it updates the cached user and footballer data and plays the second-half cut scene.
 * is2ndHalf picks the half and is never changed in this class. The object survives scene loads,
 * and results are kept in the static GameResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

/// <summary>
/// 試合本体
/// 各モードの画面で生成され (シーンをまたいで残る)、ロッカールーム (Team) の試合開始ボタンから前半・後半を始める
/// 前半: トランザクション開始・試合開始の通信 → 前半の攻撃を決める → カットシーン (LoadMotion)
/// 後半: 後半の攻撃を決める → 試合結果の保存 → カットシーン → 結果シーン → モードの画面で結果画面
/// </summary>
public class TheGame : MonoBehaviour
{
	/// <summary>
	/// Chooses which begin, start and save messages are sent and which cost pool is charged.
	/// </summary>
	public enum MatchType
	{
		OfficialLeague,				// リーグ戦
		FriendlyMatch,				// 親善試合
		TrainingMatch,				// 練習試合
		RepresentationGame,			// カップ戦
		NightRepresentationGame,	// ナイトカップ
		LegendMission,				// レジェンドミッション
	}

	public static readonly string BGM_INGAME = "02_shiai_tyu";

	/// 1ハーフの攻撃の数 (GameResult.FirstHalfResults の長さ)
	private static readonly int CHANCE_NUM = 5;
	/// 1ハーフの時間
	private static readonly int HALF_MINUTES = 45;
	/// 出場した選手の最初の評価
	private static readonly float BASE_RATING = 5f;

	// 試合の設定 (各モードの画面が設定する)
	public MatchType matchType;
	/// <summary>
	/// Both teams are overwritten from TeamManager at the start of each half.
	/// </summary>
	public Team playerTeam;
	public Team opposingTeam;
	public int stadiumID;
	public bool isHomeGame;
	public bool isYaocho;			// 八百長 (チュートリアル)
	/// <summary>
	/// Taken away from the training, legend or match pool, depending on matchType.
	/// </summary>
	public int gameCost;			// 試合開始時に使うポイント
	public int league_id;
	public string leagueName;
	/// <summary>
	/// Sent as night_cup_schedule_id for night cups and as cup_schedule_id for cups.
	/// </summary>
	public int cup_schedule_id;		// カップ戦・ナイトカップのスケジュールID
	public List<CupHelper> cup_helpers;
	public List<LegendHelper> legend_helpers;
	/// <summary>
	/// These four values are sent unchanged in the training save.
	/// </summary>
	public int trainingMatch_id;
	public int trainingMatch_exp;
	public int trainingMatch_gamePoint;
	public int trainingMatch_supporters;
	/// <summary>
	/// The base experience for each result, added in GetExperiences to each played player's own
	/// in-match experience.
	/// </summary>
	public int award_win_exp;
	public int award_lose_exp;
	public int award_draw_exp;
	public int award_win_supporter_cnt;
	public int award_lose_supporter_cnt;
	public int award_draw_supporter_cnt;
	public int award_finish_exp;	// 攻撃に関わった時の経験値
	public int award_game_point;

	// 試合の状態
	public bool is2ndHalf;
	/// <summary>
	/// Reset to 0 before each cut scene starts.
	/// </summary>
	public int CutSceneIndex;
	/// <summary>
	/// Blocks a second start while one is in progress; this class clears it only when a begin or
	/// start message fails.
	/// </summary>
	public bool isStarting;

	/// <summary>
	/// Taken from the begin-transaction response and sent with the start and save messages.
	/// </summary>
	private string transaction_id;
	/// <summary>
	/// Collects players across both halves without duplicates; experience and helper results are
	/// built from it.
	/// </summary>
	private List<Player> playedPlayers = new List<Player>();

	void Awake()
	{
		// Keeps the match alive through the cut scene and result scenes. Static results and the
		// formation prize are cleared so that an earlier match's data does not carry over.
		DontDestroyOnLoad(gameObject);
		GameResult.ResetThemAll();
		GameResultScreen.formationPrize = default(GameResultScreen.FormationPrize);
	}

	/// <summary>
	/// 試合開始ボタン: 前半または後半を始める
	/// </summary>
	public void StartingGame()
	{
		if (isStarting)
		{
			return;
		}
		isStarting = true;
		StartCoroutine(Starting());
	}

	private IEnumerator Starting()
	{
		// Assumes a TeamManager is in the scene; both teams are taken from it each half.
		TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
		playerTeam = teamManager.playerTeam;
		opposingTeam = teamManager.opposingTeam;
		// Waits for the locker room to prepare the cut scene before any result is decided.
		yield return StartCoroutine(teamManager.ReadyForCutScene());

		if (!is2ndHalf)
		{
			// The formation used in each half is later mapped to a tactical training id for the
			// save.
			GameResultScreen.formationPrize.useFormationId_in1stHalf = playerTeam.SelectedFormationID;
			BeginTransaction();
		}
		else
		{
			GameResultScreen.formationPrize.useFormationId_in2ndHalf = playerTeam.SelectedFormationID;
			// Passing 45 puts second-half attacks in minutes 46 to 90.
			PlayTheHalf(GameResult.SecondHalfResults, HALF_MINUTES);
			// Saving starts right after the attacks are decided; the cut scene waits for the save
			// response in Saved.
			SaveTheMatch();
		}
	}

	#region 前半

	/// <summary>
	/// トランザクション開始
	/// </summary>
	private void BeginTransaction()
	{
		// A failure clears isStarting so the button works again. A success stores the transaction
		// id and moves on to the start message.
		Message.Callback callback = delegate(Message message)
		{
			if (!message.IsSuccess)
			{
				isStarting = false;
				return false;
			}
			transaction_id = GetTransactionId(message);
			StartTheMatch();
			return true;
		};
		switch (matchType)
		{
		case MatchType.OfficialLeague:
			new MessageBeginLeagueMatchTransaction(callback).Send();
			break;
		case MatchType.FriendlyMatch:
			new MessageBeginFriendMatchTransaction(callback).Send();
			break;
		case MatchType.TrainingMatch:
			new MessageBeginTrainingMatchTransaction(callback).Send();
			break;
		case MatchType.RepresentationGame:
			new MessageBeginCupMatchTransaction(callback).Send();
			break;
		case MatchType.NightRepresentationGame:
			new MessageBeginNightCupMatchTransaction(callback).Send();
			break;
		case MatchType.LegendMission:
			new MessageBeginLegendMatchTransaction(callback).Send();
			break;
		}
	}

	/// <summary>
	/// Reads the id from whichever begin message answered; any other type falls through to the
	/// legend cast.
	/// </summary>
	private static string GetTransactionId(Message message)
	{
		if (message is MessageBeginLeagueMatchTransaction) return ((MessageBeginLeagueMatchTransaction)message).TransactionId;
		if (message is MessageBeginFriendMatchTransaction) return ((MessageBeginFriendMatchTransaction)message).TransactionId;
		if (message is MessageBeginTrainingMatchTransaction) return ((MessageBeginTrainingMatchTransaction)message).TransactionId;
		if (message is MessageBeginCupMatchTransaction) return ((MessageBeginCupMatchTransaction)message).TransactionId;
		if (message is MessageBeginNightCupMatchTransaction) return ((MessageBeginNightCupMatchTransaction)message).TransactionId;
		return ((MessageBeginLegendMatchTransaction)message).TransactionId;
	}

	/// <summary>
	/// 試合開始の通信 (ない試合はそのまま始める)
	/// </summary>
	private void StartTheMatch()
	{
		// Friendly and night cup matches have no start message and go straight to the first half
		// through the default case.
		Message.Callback callback = delegate(Message message)
		{
			if (!message.IsSuccess)
			{
				isStarting = false;
				return false;
			}
			StartTheFirstHalf();
			return true;
		};
		switch (matchType)
		{
		case MatchType.OfficialLeague:
			MessageStartLeagueMatch.SendParameter league = new MessageStartLeagueMatch.SendParameter();
			league.transaction_id = transaction_id;
			new MessageStartLeagueMatch(callback, league).Send();
			break;
		case MatchType.TrainingMatch:
			MessageStartTrainingMatch.SendParameter training = new MessageStartTrainingMatch.SendParameter();
			training.transaction_id = transaction_id;
			new MessageStartTrainingMatch(callback, training).Send();
			break;
		case MatchType.RepresentationGame:
			MessageStartCupMatch.SendParameter cup = new MessageStartCupMatch.SendParameter();
			cup.transaction_id = transaction_id;
			new MessageStartCupMatch(callback, cup).Send();
			break;
		case MatchType.LegendMission:
			MessageStartLegendMatch.SendParameter legend = new MessageStartLegendMatch.SendParameter();
			legend.transaction_id = transaction_id;
			new MessageStartLegendMatch(callback, legend).Send();
			break;
		default:
			StartTheFirstHalf();
			break;
		}
	}

	/// <summary>
	/// ポイントを使って前半を始める
	/// </summary>
	private void StartTheFirstHalf()
	{
		// Training and legend matches use their own cost pools; every other type uses the match
		// pool.
		switch (matchType)
		{
		case MatchType.TrainingMatch:
			GameStateManager.UserDataAddCostTraining(-gameCost);
			break;
		case MatchType.LegendMission:
			GameStateManager.UserDataAddCostLegend(-gameCost);
			break;
		default:
			GameStateManager.UserDataAddCostMatch(-gameCost);
			break;
		}

		GameResult.opponentName = opposingTeam.teamName;
		// Both teams start with full energy and zero rating, experience and goals.
		ResetPlayers(playerTeam);
		ResetPlayers(opposingTeam);
		// Starting at minute 0 puts first-half attacks in minutes 1 to 45.
		PlayTheHalf(GameResult.FirstHalfResults, 0);
		// The half-time score is saved here and sent later in cup and night cup saves.
		GameResult.playerTeamScoreHalf = GameResult.playerTeamScore;
		GameResult.opposingTeamScoreHalf = GameResult.opposingTeamScore;

		CutSceneIndex = 0;
		Sound.PlayBgm(BGM_INGAME);
		// Started on this object, which persists, so the coroutine survives the scene change.
		StartCoroutine(LoadMotionScene.PlayTheScene());
	}

	private static void ResetPlayers(Team team)
	{
		foreach (GameObject obj in AllPlayers(team))
		{
			Player player = obj.GetComponent<Player>();
			player.Energy = player.MaxEnergy;
			player.ratingOnThePlay = 0f;
			player.EXPinTheGame = 0;
			FieldPlayer fieldPlayer = obj.GetComponent<FieldPlayer>();
			if (fieldPlayer != null)
			{
				fieldPlayer.score = 0;
			}
		}
	}

	/// <summary>
	/// Order is field players, then the keeper, then non-null subs; SetResultMembers fills its
	/// result arrays in this order.
	/// </summary>
	private static List<GameObject> AllPlayers(Team team)
	{
		List<GameObject> list = new List<GameObject>(team.fieldPlayers);
		list.Add(team.goalKeeper);
		foreach (GameObject sub in team.subPlayers)
		{
			if (sub != null)
			{
				list.Add(sub);
			}
		}
		return list;
	}

	#endregion

	#region 攻撃

	/// <summary>
	/// 1ハーフの攻撃を決める (結果は GameResult に入る)
	/// </summary>
	private void PlayTheHalf(FinishPattern[] results, int startMinute)
	{
		// Roles and positions for this half's formation are applied before team strength is read.
		ReadyTheTeam(playerTeam);
		ReadyTheTeam(opposingTeam);

		// 出場した選手
		foreach (GameObject obj in playerTeam.fieldPlayers)
		{
			// Only starters at the time of each half are recorded; players on the bench are not.
			AddPlayedPlayer(obj.GetComponent<Player>());
		}
		AddPlayedPlayer(playerTeam.goalKeeper.GetComponent<Player>());

		// 攻撃の時間
		List<int> minutes = new List<int>();
		// Draws distinct minutes until there are CHANCE_NUM of them. Random.Range with ints
		// excludes the maximum, so offsets run from 1 to 45.
		while (minutes.Count < CHANCE_NUM)
		{
			int minute = startMinute + Random.Range(1, HALF_MINUTES + 1);
			if (!minutes.Contains(minute))
			{
				minutes.Add(minute);
			}
		}
		// Sorting makes ChanceIndex 0 the earliest attack.
		minutes.Sort();

		float playerPower = TeamPower(playerTeam);
		float opposingPower = TeamPower(opposingTeam);
		// One array, 2 by the number of ShotType values, is made per half, filled with 1 and
		// handed to every attack of that half.
		float[,] lastFactor = new float[2, System.Enum.GetValues(typeof(FinishPattern.ShotType)).Length];
		for (int i = 0; i < lastFactor.GetLength(0); ++i)
		{
			for (int j = 0; j < lastFactor.GetLength(1); ++j)
			{
				lastFactor[i, j] = 1f;
			}
		}

		for (int i = 0; i < CHANCE_NUM; ++i)
		{
			// The player team attacks with probability playerPower / (playerPower +
			// opposingPower). For example, 300 against 100 gives about 75%.
			Team attacker = (Random.Range(0f, playerPower + opposingPower) < playerPower) ? playerTeam : opposingTeam;
			Team defender = (attacker == playerTeam) ? opposingTeam : playerTeam;

			// The GameObject name marks the half: "2nd" whenever startMinute is not 0.
			GameObject obj = new GameObject("FinishPattern " + (startMinute == 0 ? "1st " : "2nd ") + i);
			FinishPattern result = obj.AddComponent<FinishPattern>();
			result.ChanceIndex = i;
			result.whenItHappend = minutes[i];
			result.team = attacker;
			result.playerTeam = playerTeam;
			result.opposingTeam = opposingTeam;
			result.TheGoalKeeper = defender.goalKeeper;
			result.FinishPatternID = SelectFinishPattern(attacker);
			result.SetLastFactor(lastFactor);
			Attack(result);
			// results must have at least CHANCE_NUM slots.
			results[i] = result;
		}
	}

	/// <summary>
	/// フォーメーションの役割とポジションボーナスを付け直す
	/// </summary>
	private static void ReadyTheTeam(Team team)
	{
		team.DefineTheRole(team.SelectedFormationID);
		for (int i = 0; i < team.fieldPlayers.Length; ++i)
		{
			FieldPlayer fieldPlayer = team.fieldPlayers[i].GetComponent<FieldPlayer>();
			fieldPlayer.formationID = team.SelectedFormationID;
			fieldPlayer.Positioning(i, true, null);
		}
	}

	private void AddPlayedPlayer(Player player)
	{
		// A rating below 1 means the player has not played yet, so it starts at BASE_RATING. A
		// rating earned in the first half is kept into the second.
		if (player.ratingOnThePlay < 1f)
		{
			player.ratingOnThePlay = BASE_RATING;
		}
		if (!playedPlayers.Contains(player))
		{
			playedPlayers.Add(player);
		}
	}

	private static float TeamPower(Team team)
	{
		// Keeper total plus all field totals, floored at 1 so the random attacker pick always has
		// a positive range.
		float power = team.goalKeeper.GetComponent<GoalKeeper>().GetTotal();
		foreach (GameObject obj in team.fieldPlayers)
		{
			power += obj.GetComponent<FieldPlayer>().Total;
		}
		return Mathf.Max(power, 1f);
	}

	/// <summary>
	/// フォーメーションの攻撃パターン優先度 (finish_priorities.value) を重みにして攻撃パターンを選ぶ
	/// </summary>
	private static int SelectFinishPattern(Team attacker)
	{
		// A weighted pick among the formation's first patterns, with negative weights treated as
		// 0. For weights 3, 0, 2 the total is 5: values 0 to 2 give index 0 and values 3 to 4 give
		// index 2, so index 1 is never picked.
		int formationID = attacker.SelectedFormationID;
		int length = Mathf.Min(Formation.GetFinishPriorityLength(formationID), Formation.PrimaryFinishPatternLength);
		int total = 0;
		for (int i = 0; i < length; ++i)
		{
			total += Mathf.Max(0, Formation.GetFinishPattarnPriorityValue(formationID, i));
		}
		if (total <= 0)
		{
			// With all weights at 0 the pick is uniform.
			return Random.Range(0, length);
		}
		int value = Random.Range(0, total);
		for (int i = 0; i < length; ++i)
		{
			value -= Mathf.Max(0, Formation.GetFinishPattarnPriorityValue(formationID, i));
			if (value < 0)
			{
				return i;
			}
		}
		// Not reached while both loops read the same weights, because value starts below total.
		return length - 1;
	}

	/// <summary>
	/// 攻撃パターンの処理を行う
	/// </summary>
	private static void Attack(FinishPattern result)
	{
		// MiddleShot maps to CtoC_Middle. An ID with no case here runs no scene method.
		switch ((Formation.FinishPattern)result.FinishPatternID)
		{
		case Formation.FinishPattern.LtoC_Cross:			result.LtoC_Cross();			break;
		case Formation.FinishPattern.RtoC_Cross:			result.RtoC_Cross();			break;
		case Formation.FinishPattern.LtoC_EarlyCross:		result.LtoC_EarlyCross();		break;
		case Formation.FinishPattern.RtoC_EarlyCross:		result.RtoC_EarlyCross();		break;
		case Formation.FinishPattern.LtoL_ShortPass:		result.LtoL_ShortPass();		break;
		case Formation.FinishPattern.RtoR_ShortPass:		result.RtoR_ShortPass();		break;
		case Formation.FinishPattern.CtoC_Counter:			result.CtoC_Counter();			break;
		case Formation.FinishPattern.CtoC_Through:			result.CtoC_Through();			break;
		case Formation.FinishPattern.CtoL_OneTwo:			result.CtoL_OneTwo();			break;
		case Formation.FinishPattern.CtoR_OneTwo:			result.CtoR_OneTwo();			break;
		case Formation.FinishPattern.CtoC_PostPlay:			result.CtoC_PostPlay();			break;
		case Formation.FinishPattern.CtoC_Dribble:			result.CtoC_Dribble();			break;
		case Formation.FinishPattern.MiddleShot:			result.CtoC_Middle();			break;
		case Formation.FinishPattern.L_CornerKick:			result.L_CornerKick();			break;
		case Formation.FinishPattern.R_CornerKick:			result.R_CornerKick();			break;
		case Formation.FinishPattern.CtoL_PostPlay:			result.CtoL_PostPlay();			break;
		case Formation.FinishPattern.CtoR_PostPlay:			result.CtoR_PostPlay();			break;
		case Formation.FinishPattern.LtoC_CutInShot:		result.LtoC_CutInShot();		break;
		case Formation.FinishPattern.RtoC_CutInShot:		result.RtoC_CutInShot();		break;
		case Formation.FinishPattern.LtoL_SideBackAttack:	result.LtoL_SideBackAttack();	break;
		case Formation.FinishPattern.RtoR_SideBackAttack:	result.RtoR_SideBackAttack();	break;
		}
	}

	#endregion

	#region 試合結果

	/// <summary>
	/// 試合結果の保存
	/// </summary>
	private void SaveTheMatch()
	{
		// Must come first: GetExperiences and the training save read GameResult.result.
		GameResult.result = GameResult.GetResult();
		SetResultMembers();

		// A footballer id of 0 means no scorer and is sent as null.
		long? userScorer = (GameResult.user_scorer_footballer_id != 0) ? (long?)GameResult.user_scorer_footballer_id : null;
		long? opponentScorer = (GameResult.opponent_scorer_footballer_id != 0) ? (long?)GameResult.opponent_scorer_footballer_id : null;
		OwnedFootballerExperienceData[] experiences = GetExperiences();
		// 0 when no tactical training teaches the formation.
		int training1st = GetTacticalTrainingId(GameResultScreen.formationPrize.useFormationId_in1stHalf);
		int training2nd = GetTacticalTrainingId(GameResultScreen.formationPrize.useFormationId_in2ndHalf);

		switch (matchType)
		{
		case MatchType.OfficialLeague:
			{
				MessageSaveLeagueMatch.SendParameter p = new MessageSaveLeagueMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.opponent_type = opposingTeam.userOrNPC;
				p.opponent_id = GetOpponentId();
				p.user_score = GameResult.playerTeamScore;
				p.opponent_score = GameResult.opposingTeamScore;
				p.user_scorer_footballer_id = userScorer;
				p.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
				p.opponent_scorer_footballer_id = opponentScorer;
				p.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
				p.experiences = experiences;
				p.tactical_training_id_1st = training1st;
				p.tactical_training_id_2nd = training2nd;
				new MessageSaveLeagueMatch(delegate(Message message)
				{
					if (!message.IsSuccess)
					{
						return false;
					}
					MessageSaveLeagueMatch m = (MessageSaveLeagueMatch)message;
					// Replaces this league's state and puts the new history entry first.
					GameStateManager.LeagueMatchState.Value[m.State.league_id] = m.State;
					GameStateManager.LeagueMatchHistory.Value.Insert(0, m.History);
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		case MatchType.FriendlyMatch:
			{
				MessageSaveFriendMatch.SendParameter p = new MessageSaveFriendMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.opponent_type = opposingTeam.userOrNPC;
				p.opponent_id = GetOpponentId();
				p.user_score = GameResult.playerTeamScore;
				p.opponent_score = GameResult.opposingTeamScore;
				p.user_scorer_footballer_id = userScorer;
				p.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
				p.opponent_scorer_footballer_id = opponentScorer;
				p.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
				p.experiences = experiences;
				new MessageSaveFriendMatch(delegate(Message message)
				{
					if (!message.IsSuccess)
					{
						return false;
					}
					MessageSaveFriendMatch m = (MessageSaveFriendMatch)message;
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		case MatchType.TrainingMatch:
			{
				MessageSaveTrainingMatch.SendParameter p = new MessageSaveTrainingMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.tactical_training_id = trainingMatch_id;
				p.experience = trainingMatch_exp;
				p.game_point = trainingMatch_gamePoint;
				p.supporter_cnt = trainingMatch_supporters;
				p.result = (GameResult.result == GameResult.Result.WIN) ? MessageSaveTrainingMatch.Result.Win
					: (GameResult.result == GameResult.Result.Draw) ? MessageSaveTrainingMatch.Result.Draw : MessageSaveTrainingMatch.Result.Lose;
				new MessageSaveTrainingMatch(delegate(Message message)
				{
					if (!message.IsSuccess)
					{
						return false;
					}
					MessageSaveTrainingMatch m = (MessageSaveTrainingMatch)message;
					GameStateManager.TrainingTeamState.Value[m.State.tactical_training_id] = m.State;
					// Marks each training named in the response as unlocked.
					foreach (int next in m.NextTraining)
					{
						GameStateManager.TrainingTeamState.Value[next].status = TrainingTeamState.Status.Unlock;
					}
					// 勝てばフォーメーション習得
					if (GameResult.result == GameResult.Result.WIN)
					{
						int formationId = TacticalTrainingDataManager.Get(trainingMatch_id).formation_id;
						// Adds the formation only if it is not already owned.
						if (GameStateManager.FomationData.Value.IndexOf(formationId) < 0)
						{
							GameStateManager.FomationData.Value.Add(formationId);
						}
						// Set on every win, whether or not the formation was already owned.
						GameResult.getNewFormation = true;
						GameResult.newFormationId = formationId;
					}
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		case MatchType.RepresentationGame:
			{
				MessageSaveCupMatch.SendParameter p = new MessageSaveCupMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.cup_schedule_id = cup_schedule_id;
				p.opponent_id = GetOpponentId();
				p.user_score_half = GameResult.playerTeamScoreHalf;
				p.opponent_score_half = GameResult.opposingTeamScoreHalf;
				p.user_score = GameResult.playerTeamScore;
				p.opponent_score = GameResult.opposingTeamScore;
				p.user_scorer_footballer_id = userScorer;
				p.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
				p.opponent_scorer_footballer_id = opponentScorer;
				p.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
				p.experiences = experiences;
				p.helpers = GetHelperResults();
				p.tactical_training_id_1st = training1st;
				p.tactical_training_id_2nd = training2nd;
				new MessageSaveCupMatch(delegate(Message message)
				{
					MessageSaveCupMatch m = (MessageSaveCupMatch)message;
					// Checked before IsSuccess, so a closed cup still ends the match through
					// Saved, with no data update.
					if (m.IsNotOpen)
					{
						GameResult.isCupNotOpen = true;
						Saved(null, null);
						return true;
					}
					if (!message.IsSuccess)
					{
						return false;
					}
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		case MatchType.NightRepresentationGame:
			{
				MessageSaveNightCupMatch.SendParameter p = new MessageSaveNightCupMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.night_cup_schedule_id = cup_schedule_id;
				p.opponent_id = GetOpponentId();
				p.user_score_half = GameResult.playerTeamScoreHalf;
				p.opponent_score_half = GameResult.opposingTeamScoreHalf;
				p.user_score = GameResult.playerTeamScore;
				p.opponent_score = GameResult.opposingTeamScore;
				p.user_scorer_footballer_id = userScorer;
				p.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
				p.opponent_scorer_footballer_id = opponentScorer;
				p.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
				p.experiences = experiences;
				p.helpers = GetHelperResults();
				p.tactical_training_id_1st = training1st;
				p.tactical_training_id_2nd = training2nd;
				new MessageSaveNightCupMatch(delegate(Message message)
				{
					MessageSaveNightCupMatch m = (MessageSaveNightCupMatch)message;
					if (m.IsNotOpen)
					{
						GameResult.isCupNotOpen = true;
						Saved(null, null);
						return true;
					}
					if (!message.IsSuccess)
					{
						return false;
					}
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		case MatchType.LegendMission:
			{
				// The shared LegendInfo is changed in place with scores and goal details before it
				// is sent.
				LegendInfo info = GameStateManager.LegendInfo.Value;
				info.user_score = GameResult.playerTeamScore;
				info.opponent_score = GameResult.opposingTeamScore;
				SetLegendGoals(info);

				MessageSaveLegendMatch.SendParameter p = new MessageSaveLegendMatch.SendParameter();
				p.transaction_id = transaction_id;
				p.legend_schedule_id = info.legend_schedule_id;
				p.legend_mission_result = info.GetMissionResultHash();
				p.formation_id = info.formation_id;
				p.rarity_sum = info.rarity_sum;
				// Converted only after SetLegendGoals has rebuilt the lists.
				p.finish_pattern_ids = info.finish_pattern_ids.ToArray();
				p.skill_ids = info.skill_ids.ToArray();
				p.user_score = GameResult.playerTeamScore;
				p.opponent_score = GameResult.opposingTeamScore;
				p.experiences = experiences;
				p.legend_level = info.legend_level;
				new MessageSaveLegendMatch(delegate(Message message)
				{
					MessageSaveLegendMatch m = (MessageSaveLegendMatch)message;
					if (m.IsNotOpen)
					{
						GameResult.isCupNotOpen = true;
						Saved(null, null);
						return true;
					}
					if (!message.IsSuccess)
					{
						return false;
					}
					Saved(m.UserData, m.OwnedFootballers);
					return true;
				}, p).Send();
			}
			break;
		}
	}

	/// <summary>
	/// 保存できたらデータを更新して、後半のカットシーンへ
	/// </summary>
	private void Saved(UserData userData, Dictionary<long, OwnedFootballerData> footballers)
	{
		if (userData != null)
		{
			// The old values are kept before UpdateData so the result screen can compare them.
			// Null arguments, as on the closed-cup path, skip the updates.
			GameResult.oldUserData = GameStateManager.UserData.Value;
			GameResult.newUserData = userData;
			GameStateManager.UserData.UpdateData(userData);
		}
		if (footballers != null)
		{
			GameResult.oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
			GameResult.newOwnedFootballerData = footballers;
			GameStateManager.OwnedFootballerData.UpdateData(footballers);
		}
		GameResult.isGameFinished = true;

		CutSceneIndex = 0;
		Sound.PlayBgm(BGM_INGAME);
		// The second-half cut scene begins from the first second-half attack's pattern.
		StartCoroutine(CutScene.PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID));
	}

	/// <summary>
	/// 結果画面に出す選手名と評価
	/// </summary>
	private void SetResultMembers()
	{
		int index = 0;
		foreach (GameObject obj in AllPlayers(playerTeam))
		{
			// Stops when the result arrays are full, so extra subs are left out.
			if (index >= GameResult.playerTeamMembers.Length)
			{
				break;
			}
			GameResult.playerTeamMembers[index] = obj.name;
			GameResult.playerTeamRatings[index] = obj.GetComponent<Player>().ratingOnThePlay;
			++index;
		}
	}

	private int GetOpponentId()
	{
		// NPC is the fallback for any opponent type that is neither a user team nor a legend team.
		switch (opposingTeam.userOrNPC)
		{
		case OpponentType.UserTeam:
			return opposingTeam.teamSource.user.id;
		case OpponentType.LegendTeam:
			return opposingTeam.legendSource.id;
		default:
			return opposingTeam.npcTeamSource.id;
		}
	}

	/// <summary>
	/// 使ったフォーメーションを覚える戦術トレーニング
	/// </summary>
	private static int GetTacticalTrainingId(int formationId)
	{
		foreach (TacticalTrainingData data in TacticalTrainingDataManager.AllDataToArray)
		{
			// The first matching training wins.
			if (data.formation_id == formationId)
			{
				return data.id;
			}
		}
		return 0;
	}

	/// <summary>
	/// 出場した自分の選手の経験値 (試合結果の経験値 + 攻撃に関わった経験値)
	/// </summary>
	private OwnedFootballerExperienceData[] GetExperiences()
	{
		// For example, a win with award_win_exp 10 and 3 experience earned in the match gives 13.
		int exp = (GameResult.result == GameResult.Result.WIN) ? award_win_exp
			: (GameResult.result == GameResult.Result.Draw) ? award_draw_exp : award_lose_exp;
		List<OwnedFootballerExperienceData> list = new List<OwnedFootballerExperienceData>();
		foreach (Player player in playedPlayers)
		{
			// Helpers and legend helpers get no experience because they are not owned footballers.
			if (player != null && !player.IsHelper && !player.IsLegendHelper)
			{
				list.Add(new OwnedFootballerExperienceData(player.NumberInTheClub, exp + player.EXPinTheGame));
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// 出場した助っ人と得点
	/// </summary>
	private HelperFootballerResultData[] GetHelperResults()
	{
		List<HelperFootballerResultData> list = new List<HelperFootballerResultData>();
		foreach (Player player in playedPlayers)
		{
			if (player != null && player.IsHelper)
			{
				// Keepers are not FieldPlayers, so they report 0 goals.
				FieldPlayer fieldPlayer = player as FieldPlayer;
				list.Add(new HelperFootballerResultData(player.helperData.user.id, player.helperData.footballer_type,
					player.helperData.footballer_id, (fieldPlayer != null) ? fieldPlayer.score : 0));
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// レジェンドミッション判定用の、自分の得点の攻撃パターンと使ったスキル
	/// </summary>
	private void SetLegendGoals(LegendInfo info)
	{
		// Cleared so the lists are rebuilt from both halves with no leftovers.
		info.finish_pattern_ids.Clear();
		info.skill_ids.Clear();
		List<FinishPattern> results = new List<FinishPattern>(GameResult.FirstHalfResults);
		results.AddRange(GameResult.SecondHalfResults);
		foreach (FinishPattern result in results)
		{
			// Null slots and the opponent's attacks are skipped.
			if (result == null || result.team != playerTeam)
			{
				continue;
			}
			// A goal counts whether it came in open play or from a penalty; a pattern id can
			// appear more than once.
			if (result.LevelOfSuccess == FinishPattern.Result.Goaled || result.result_PK == FinishPattern.Result.Goaled)
			{
				info.finish_pattern_ids.Add(result.FinishPatternID);
			}
			// Skills are collected from every player attack, scoring or not. NULL entries are
			// skipped and duplicates are dropped.
			Player.SkillID[] skills = { result.initiaterUsedSkill, result.lastPasserUsedSkill, result.lastPasserSecondSkill,
				result.shooterUsedSkill, result.shooterSecondSkill, result.shooterThirdSkill, result.sideBackSkillInCutInShotScene, result.sideBackSecondSprint };
			foreach (Player.SkillID skill in skills)
			{
				if (skill != Player.SkillID.NULL && !info.skill_ids.Contains((int)skill))
				{
					info.skill_ids.Add((int)skill);
				}
			}
		}
	}

	#endregion
}
