/*
 * Simulates one attacking move of a football match as a chain of randomized stat contests and
 * skill rolls. It records the players involved, the skills that fired and a margin per phase for
 * display. A public scene method fills the player fields with the Select* helpers, then runs some
 * of InitiateAttack, LastPass, CanShoot and vsKeeper in that order, stopping at the first phase
 * that ends the move and writing LevelOfSuccess; a goal updates GameResult through Goal. Phases
 * hand their margin forward in lastPassBonus, and a foul or interception passes control to another
 * scene method on the same object. SetLastFactor must be called before any keeper contest reaches
 * its stat comparison.
 */
using UnityEngine;

/// <summary>
/// Keeps its whole scene state in public and private fields between calls, so each scene sees the
/// values the previous one left unless a method resets them.
/// </summary>
public class FinishPattern : MonoBehaviour 
{
	#region Constants
	/// <summary>
	/// Upper multiplier for most contest rolls: a factor x becomes a random value between x and x *
	/// randomAdjuster. It is read once from PLAY_RANDOM_FACTOR in Awake.
	/// </summary>
	private float randomAdjuster;
	/// <summary>
	/// Multiplier of the same kind, used when candidates are ranked in the selection methods rather
	/// than in contests.
	/// </summary>
	private float playerSelectRandomFactor;
	/// <summary>
	/// Weight on the keeper's secondary stat (Jump, Defense or Toughness, by shot type) in most
	/// vsKeeper cases; penalties use PK_SAVING_FACTOR instead.
	/// </summary>
	private float savingRate;
	#endregion
	
	#region Fields - Fields of Constructor
    public int ChanceIndex; // 何分台に起こった攻撃かを格納
	/// <summary>
	/// Scene id that shared phases test to switch formulas and rules (for example 4/5, 7, 12, 23,
	/// 25/26). Scene methods overwrite it when they hand over to another scene, so it holds the id
	/// of the scene entered last.
	/// </summary>
	public int FinishPatternID;
	/// <summary>
	/// Match time that Goal stores in the scored-time array of the scoring side.
	/// </summary>
	public int whenItHappend;
	/// <summary>
	/// Attacking side of the move. The attacker selectors draw from it, the opponent selectors from
	/// the other team, and Intercepted swaps it with the other team.
	/// </summary>
	public Team team;
	
	/// <summary>
	/// Compared with team to decide which side defends and which keeper faces the shot; it also
	/// decides whose isYaocho flag is read and who gets some experience awards.
	/// </summary>
	public Team playerTeam;
	public Team opposingTeam;
	#endregion
	
	#region Fields - Common Display Players
	// 攻撃始動に関わる選手
	public GameObject initiator;
	/// <summary>
	/// The *InFoulScene fields are snapshots taken by SetPlayerObjectsForFoulScene before a free
	/// kick picks its own players.
	/// </summary>
	public GameObject initiatorInFoulScene;
	public GameObject initiatorOpponent;
	public GameObject initiatorOpponentInFoulScene;
	
	// ラストパスに関わる選手
	public GameObject lastPasser;
	public GameObject lastPasserInFoulScene;
	public GameObject lastPasserOpponent;
	public GameObject lastPasserOpponentInFoulScene;
	/// <summary>
	/// Second defender of the wing post-play scene. PostPlayPower weighs its toughness against the
	/// post player, and SelectShooterOpponent excludes it for as long as the field holds it.
	/// </summary>
	public GameObject anotherPostPlayerOpponent;
	
	// シュートを打つ選手
	public GameObject shooter;
	/// <summary>
	/// Set together with shooter by SelectPenaltyKicker.
	/// </summary>
	public GameObject shooter_PK;
	public GameObject shooterInFoulScene;
	/// <summary>
	/// Shooter of the move that led to the penalty, saved by PenaltyKick before SelectPenaltyKicker
	/// overwrites shooter.
	/// </summary>
	public GameObject previousShooter;
	public GameObject secondFreeKicker; // 二番目のフリーキッカー
	/// <summary>
	/// When true, vsKeeper and Goal use secondFreeKicker in place of shooter.
	/// </summary>
	public bool secondKickersShot;
	public GameObject shooterOpponent;
	/// <summary>
	/// Side back beaten for speed in the cut-in-shot scene, chosen by back-line size in
	/// SelectDefendersInCutInShotScene.
	/// </summary>
	public GameObject sideBackInCutInShotScene;
	public GameObject shooterOpponentInFoulScene;
	
	// キーパー
	public GameObject TheGoalKeeper;

	// カットシーンで利用するディフェンダー
	public GameObject defenderAinCutScene;
	public GameObject defenderBinCutScene;
	public GameObject defenderCinCutScene;
	
	// 操作選手
	public FieldPlayer playerParam;
	#endregion
	
	#region Fields - Data of Process
	/// <summary>
	/// Result of the most recent phase. Scene methods overwrite it at each step, so after a scene
	/// it holds the last phase run rather than the overall outcome.
	/// </summary>
	public bool didSuccess;
	/// <summary>
	/// Running margin carried from phase to phase. Each phase adds or replaces it with its
	/// attack-minus-defence difference or a skill intensity, and later formulas add it to the
	/// attacker's factor, so a strong build-up makes the shot and the keeper duel easier.
	/// </summary>
	public int lastPassBonus;
	/// <summary>
	/// Shot type settled by CanShoot or by the free-kick scenes; scenes whose finish can vary pass
	/// it on to vsKeeper.
	/// </summary>
	public ShotType whichTypeOfShot;
	/// <summary>
	/// Outcome of the scene, written at the step that ends it.
	/// </summary>
	public Result LevelOfSuccess;
	
	/// <summary>
	/// Penalty outcome, kept apart from LevelOfSuccess so that a penalty after a foul leaves the
	/// Fauled result in place.
	/// </summary>
	public Result result_PK;
	
	/// <summary>
	/// Set by SetLastFactor. Row 0 scales the shooter's factor and row 1 the keeper's, with column
	/// (int)ShotType, so the array needs columns up to ShortRangeFK (11).
	/// </summary>
	public float[,] lastFactor;
	/// <summary>
	/// Per-phase margins for display, written in place: slots 0 and 1 around initiation, 2 and 3
	/// around the last pass, 4 the shot check, 5 shot power against the keeper, and 6 the keeper's
	/// margin. A scene that skips a phase leaves that slot with its earlier value.
	/// </summary>
	public int[] degreesOfSuccess = new int[7];
	#endregion
	
	#region Fields - Detail of Skill Use
	// スキルの使用状況（ロジック表示用）
	public Player.SkillID initiaterUsedSkill;
	public Player.SkillID initiaterOpponentSkill;
	public Player.SkillID lastPasserUsedSkill;
	public Player.SkillID lastPasserSecondSkill;
	public Player.SkillID lastPasserOponentSkill;
	public Player.SkillID shooterUsedSkill;
	public Player.SkillID shooterSecondSkill;
	public Player.SkillID shooterThirdSkill;
	public Player.SkillID shooterOpponentSkill;
	public Player.SkillID keeperSkill;
	public Player.SkillID sideBackSkillInCutInShotScene;
	public Player.SkillID sideBackSecondSprint;
	/// <summary>
	/// Positions in useSkillChecking. All equals the slot count, 12, which matches the loops that
	/// fill the list.
	/// </summary>
	public enum UseSkillIndex
	{
		InitiaterUsedSkill = 0,
		InitiaterOpponentSkill = 1,
		LastPasserUsedSkill = 2,
		LastPasserSecondSkill = 3,
		LastPasserOponentSkill = 4,
		ShooterUsedSkill = 5,
		ShooterSecondSkill = 6,
		ShooterThirdSkill = 7,
		ShooterOpponentSkill = 8,
		KeeperSkill = 9,
		SideBackSkillInCutInShotScene = 10,
		SideBackSecondSprint = 11,
		All = 12
	}
	/// <summary>
	/// Twelve display strings of the form skill,roll,ratio,multiplier, with -1 in every field of an
	/// untouched slot. A slot is written when a roll is made for a skill the actor owns, whether it
	/// fires or not, and later writes replace it.
	/// </summary>
	public System.Collections.Generic.List<string> useSkillChecking;
	#endregion

	#region Fields - Risk of Defender Overlapped
	/// <summary>
	/// Overlap ratio seen in the last defender pass of SelectShooter, or -1 when that pass found
	/// none; CanShoot logs it only when it is positive.
	/// </summary>
	private int overlappedSkillRatio;
	/// <summary>
	/// Same as overlappedSkillRatio, but for the MayaHead pass of SelectShooter.
	/// </summary>
	private int mayaOverlappedSkillRatio;
	public int skillLevel;
	
	/// <summary>
	/// Set by SelectShooter when an overlapping defender wins the shooter slot, and CanShoot then
	/// credits the Overlap skill. Intercepted and the MayaHead selection clear it.
	/// </summary>
	public bool defenderOverlapped;
	public bool mayaYoshidaOverlapped;
	#endregion
	
	#region Fields - Variables of Other Situations
	/// <summary>
	/// Set by Intercepted. Once true, InitiateAttack skips its contest and SideToC_Cross reuses
	/// interceptor as the initiator.
	/// </summary>
	public bool isIntercepted;
	/// <summary>
	/// Opponent whose intercept roll succeeded in InitiateAttack or DribbleSucceeded.
	/// </summary>
	public GameObject interceptor;
	/// <summary>
	/// Set per side by each scene; the free-kick scenes and Intercepted reset it to false.
	/// </summary>
	public bool reverseFlag;
	
	/// <summary>
	/// Share of the shot factor stored when vsKeeper ends with the breaking roll; BreakTheKeeper
	/// rolls against it.
	/// </summary>
	private int keeperBreakingPower;
	/// <summary>
	/// Keeper toughness, taken through GKParam in vsKeeper, for BreakTheKeeper to compare against.
	/// </summary>
	private int keeperToughness;
	
	/// <summary>
	/// Experience granted per GainEXP call, copied from TheGame in Awake; it stays 0 when no
	/// TheGame is found.
	/// </summary>
	private int exp;
	#endregion
	
	#region Fields - Exceptions
	/// <summary>
	/// Forward on the other flank, picked in SideToC_Cross after the shot check. It depends on
	/// whether the finish became a direct shot or a header, and it may be null.
	/// </summary>
	public GameObject anotherSideStriker;
	#endregion
	
	#region Constructor
	/// <summary>
	/// Runs when the component loads. It marks the object to survive scene loads, reads the match
	/// constants and fills the twelve display slots.
	/// </summary>
	private void Awake() 
	{
		DontDestroyOnLoad(this);
		
	  	// FindObjectOfType gives null when no TheGame exists, so exp is copied only when one is
	  	// found.
	  	TheGame Game = FindObjectOfType(typeof(TheGame)) as TheGame;
	  	if(Game)
		{
			exp = Game.award_finish_exp;
		}
		
		// These three constants are read only here, so later changes to the database are not seen
		// by this instance.
		randomAdjuster = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAY_RANDOM_FACTOR").floatValue;
		playerSelectRandomFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAYER_SELECT_RANDOM_FACTOR").floatValue;
		savingRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_SAVING_FACTOR").floatValue;
		
		// 選手特徴表示用情報の初期化
		useSkillChecking = new System.Collections.Generic.List<string>();
		// One entry per UseSkillIndex slot; ClearSkill rebuilds the same list.
		for(int i = 0; i < 12; i++)
		{
			useSkillChecking.Add("-1,-1,-1,-1");
		}
	}
	#endregion
	
	#region Penalty Kick Scene
	/// <summary>
	/// Penalty scene. It clears the skills, remembers the previous shooter, picks the taker and
	/// settles the kick in a single keeper contest, Wizard against StopPK. SideToSide_ShortPass
	/// also enters it after a foul.
	/// </summary>
	public void PenaltyKick()
	{
		ClearSkill();
		// Must come before SelectPenaltyKicker, which overwrites shooter.
		previousShooter = shooter;
		SelectPenaltyKicker();
		didSuccess = vsKeeper(ShotType.PK, Player.SkillID.Wizard, Player.SkillID.StopPK);
		if(didSuccess)
		{
			Goal();
			result_PK = Result.Goaled;
			Debug.Log ("PK Goaled");
		}
		else
		{
			result_PK = Result.ShotSaved;
			Debug.Log ("Keeper Saved");
		}
	}
	#endregion
	
	#region L FreeKick Scene
	/// <summary>
	/// Copies the current six players into the foul-scene fields so they survive the new selection
	/// that follows.
	/// </summary>
	public void SetPlayerObjectsForFoulScene()
	{
		initiatorInFoulScene = initiator;
		initiatorOpponentInFoulScene = initiatorOpponent;
		lastPasserInFoulScene = lastPasser;
		lastPasserOpponentInFoulScene = lastPasserOpponent;
		shooterInFoulScene = shooter;
		shooterOpponentInFoulScene = shooterOpponent;
	}
	
	/// <summary>
	/// Direct free kick. It snapshots the players, picks the kicker from role group 20, refills the
	/// other roles and settles the kick in vsKeeper alone. It is entered directly or after a foul
	/// in the cross scenes, which set FinishPatternID to 21 first.
	/// </summary>
	public void L_FreeKick()
	{
		ClearSkill();
		reverseFlag = false;
		// Must come before any Select call, so the foul-scene fields keep the players of the move
		// that drew the foul.
		SetPlayerObjectsForFoulScene();
		
		// The kicker is chosen first, so the initiator and last-passer selectors below exclude it.
		SelectFreeKicker();
		
		// No contest in this scene reads these picks; they only fill the initiator, last-passer
		// and opponent fields.
		SelectItitiator(20, 4);
		SelectInitiatorOpponent(20, 3, Player.SkillID.NULL);
		SelectLastPasser(20, 4);
		SelectLastPasserOpponent(20, 4);
		SelectShooterOpponent(20, 4);
		
		// On a save, BreakTheKeeper may drain the keeper using the power vsKeeper stored.
		didSuccess = vsKeeper(ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			BreakTheKeeper();
			Debug.LogWarning("Keeper Saved");
		}
	} //L_FreeKick ends
	#endregion
	
	#region ShortRange FreeKick Scene
	/// <summary>
	/// Free kick near the box. It picks two kickers, then randomly lets the second kicker take a
	/// standard free kick or the first take a short-range kick.
	/// </summary>
	public void ShortRange_FreeKick()
	{
		ClearSkill();
		reverseFlag = false;
		SetPlayerObjectsForFoulScene();
		
		SelectTwoFreeKickers();
		
		SelectItitiator(20, 5);
		SelectInitiatorOpponent(20, 3, Player.SkillID.NULL);
		SelectLastPasser(20, 5);
		SelectLastPasserOpponent(20, 5);
		SelectShooterOpponent(20, 5);
		
		// secondKick runs from 0 to 99. With SHORTRANGE_FK_SELECT_RATIO at 0.7 the threshold is
		// 70, so rolls 71 to 99 (29 in 100) give the shot to the second kicker.
		int secondKick = UnityEngine.Random.Range(0, 100);
		if(secondKick > (int)(100 * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_SELECT_RATIO").floatValue))
		{
			// Makes vsKeeper and Goal use secondFreeKicker.
			secondKickersShot = true;
			whichTypeOfShot = ShotType.FreeKick;
			didSuccess = vsKeeper(ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);
		}
		else
		{
			whichTypeOfShot = ShotType.ShortRangeFK;
			didSuccess = vsKeeper(ShotType.ShortRangeFK, Player.SkillID.TechnicalKick, Player.SkillID.PunchingSave);
		}
		
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			BreakTheKeeper();
			Debug.LogWarning("Keeper Saved");
		}
	} //ShortRange_FreeKick ends
	#endregion
	
	#region C to C Scenes
	/// <summary>
	/// Long-range shot. Opponents are picked first, then the shooter, then initiator and last
	/// passer, so those two exclude the new shooter; the outcome rests on vsKeeper alone.
	/// </summary>
	public void CtoC_Middle()
	{
		SelectInitiatorOpponent(13, 9, Player.SkillID.NULL);
		SelectLastPasserOpponent(13, 9);
		SelectShooterOpponent(13, 9);
		
		SelectShooter(20, 2, false, false);
		SelectItitiator(3, 6);
		SelectLastPasser(3, 6);
		
		// 諸般の事情で、もともと回答に使われてなかったバーにパラメータを記録
		lastPassBonus = GetParameter(shooter.GetComponent<FieldPlayer>(), 2); // Shotの値
		// Integer Random.Range excludes its upper bound, so a Kick stat of 50 adds 0 to 49 to the
		// shot.
		lastPassBonus = UnityEngine.Random.Range(0, lastPassBonus);
		degreesOfSuccess[4] = lastPassBonus;
		
		// On a save, BreakTheKeeper may drain the keeper.
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.SpinlessShot, Player.SkillID.PunchingSave);
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			BreakTheKeeper();
			Debug.LogWarning("Keeper Saved");
		}
	}//CtoC_Middle ends
	#endregion
	
	#region L to C Scenes
	/// <summary>
	/// Left-flank cross; Intercepted(0) also re-enters here.
	/// </summary>
	public void LtoC_Cross()
	{
		SideToC_Cross(Side.Left);
	}
	#endregion
	
	#region R to C Scenes
	/// <summary>
	/// Right-flank cross. It is reached directly, from Intercepted(1) after a left-side
	/// interception, or at random from Intercepted(11).
	/// </summary>
	public void RtoC_Cross()
	{
		SideToC_Cross(Side.Right);
	}
	#endregion
	
	#region Shared Method  - Common Error to In Cross Scene
	/// <summary>
	/// Cross scene shared by both flanks. It picks the players by side. A replayed move
	/// (isIntercepted) reuses the interceptor as initiator; otherwise SelectCutIn may hand the
	/// scene to a cut-in dribble or a backpass. Without a hand-over it runs initiation, cross, a
	/// foul check, the shot check and the keeper.
	/// </summary>
	private void SideToC_Cross(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}

		// The two branches differ only in the last-pass role group and its opponent group.
		if(side == Side.Left)
		{
			SelectItitiator(2, 8); // センターバック（プレーヤー）
			
			SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept); // センターフォワード（CPU）
			
			SelectLastPasser(0, 4); // DF（プレーヤー）
			SelectLastPasserOpponent(11, 4); // センターバック（CPU）
			
			SelectShooter(3, 6, true, true); // フォワード（プレーヤー）
			SelectShooterOpponent(12, 9); // ディフェンダー（CPU）
		}
		else
		{
			SelectItitiator(2, 8); // センターバック（プレーヤー）
			
			SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept);
			
			SelectLastPasser(1, 4); // DF（プレーヤー）
			SelectLastPasserOpponent(10, 4); // センターバック（CPU）
			
			SelectShooter(3, 6, true, true); // フォワード（プレーヤー）
			SelectShooterOpponent(12, 9); // ディフェンダー（CPU）
		}
		
		// isIntercepted is set by Intercepted, which re-enters this method with team swapped. The
		// intercepting player becomes the initiator and keeps the intercept skill for display
		// without a new roll.
		if(isIntercepted)
		{
			initiator = interceptor;
			Player.SkillID chosenSkill = Player.SkillID.Intercept;
			
			int interceptRatio = initiator.GetComponent<FieldPlayer>().GetSkillUseRatioByLogicID(Player.SkillID.Intercept);
			int ballHunterRatio = initiator.GetComponent<FieldPlayer>().GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
			
			// BallHunter wins ties, so equal ratios show BallHunter.
			if(ballHunterRatio >= interceptRatio)
			{
				chosenSkill = Player.SkillID.BallHunter;
			}
			
			// The display line below still records chosenSkill when CanUseSkill is false.
			if(initiator.GetComponent<FieldPlayer>().CanUseSkill())
			{
				initiaterUsedSkill = chosenSkill;
			}
			else 
			{
				initiaterUsedSkill = Player.SkillID.NULL;
			}
			
			// The roll field is written as 100 because no roll is made here.
			useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = chosenSkill + ",100," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier() + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
			
			initiaterOpponentSkill = Player.SkillID.NULL;
			
			Debug.Log ("Initiator = Interceptor " + initiator);
		}
		else
		{
			// Cut-in and retreat are considered only on a move that was not intercepted; both
			// branches hand the whole scene to another method and return.
			CutInOrRetreat choice = SelectCutIn(lastPasser.GetComponent<FieldPlayer>(), 
			                                    shooter.GetComponent<FieldPlayer>(),
			                                    shooterOpponent.GetComponent<FieldPlayer>(),
			                                    side);
			// Select Cutin to Dribble
			if(choice == CutInOrRetreat.CutInDribble)
			{
				if(side == Side.Left)
				{
					LtoC_CutInDribble();
				}
				else
				{
					RtoC_CutInDribble();
				}
				return;
			}
			
			// Select Retreat
			else if(choice == CutInOrRetreat.Retreat)
			{
				if(side == Side.Left)
				{
					LtoC_Cross_backpass();
				}
				else
				{
					RtoC_Cross_backpass();
				}
				
				return;
			}
		}
		
		// The call returns false only when the opponent's intercept fires. That re-enters this
		// scene for the other side through Intercepted, which sets isIntercepted, so the replay
		// cannot be intercepted again at this step.
		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Intercept); // センターバック（プレーヤー）
		if(!didSuccess)
		{
			if(side == Side.Left)
			{
				// The left-side scene replays as id 1, the right cross, with the teams swapped.
				Intercepted(1);
			}
			else
			{
				Intercepted(0);
			}
			return;
		}
		
		didSuccess = LastPass(4, 4, Player.SkillID.Overlap, Player.SkillID.Sprint, true);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		// A foul after the cross becomes a direct free kick for the same attacking team, and its
		// result replaces this scene's.
		didSuccess = isFauled(lastPasser, lastPasserOpponent, 4, 4);
		if(didSuccess)
		{
			// 21 is written before L_FreeKick so the shared phases see the free-kick id.
			FinishPatternID = 21;
			L_FreeKick();
			
			return;
		}
		
		// ファウルが起きなかったので、シュート処理を実行
		didSuccess = CanShoot(ShotType.KickOrHead, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false); // フォワード（プレーヤー）
		
		// The other forward is taken from the opposite flank for a direct shot and from the same
		// flank for a header; any other type leaves anotherSideStriker unchanged.
		if(whichTypeOfShot == ShotType.DirectShot)
		{
			if(side == Side.Left)
			{
				anotherSideStriker = SelectAnotherSideForward(Side.Right);
			}
			else
			{
				anotherSideStriker = SelectAnotherSideForward(Side.Left);
			}
		}
		else if(whichTypeOfShot == ShotType.Head)
		{
			if(side == Side.Left)
			{
				anotherSideStriker = SelectAnotherSideForward(Side.Left);
			}
			else
			{
				anotherSideStriker = SelectAnotherSideForward(Side.Right);
			}
		}
		
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		// whichTypeOfShot comes from CanShoot, so the keeper formula follows the chosen finish.
		didSuccess = vsKeeper(whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.PunchingSave); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	} // SideToC_Cross ends
	#endregion
	
	#region C to C Dribble Scene
	/// <summary>
	/// Solo run through the middle. The best dribbler becomes shooter and DribblePower seeds
	/// lastPassBonus. An opponent's intercept roll can turn the move into a cross by the other
	/// side; otherwise the dribbler meets a defender and then the keeper one on one.
	/// </summary>
	public void CtoC_Dribble()
	{
		// SelectDribbler writes shooter, so SelectLastPasser below excludes the dribbler.
		SelectDribbler();
		SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept);
		SelectLastPasserOpponent(13, 9);
		SelectShooterOpponent(13, 9);
		
		SelectLastPasser(20, 6); // GKを除く全員（プレーヤー）
		
		lastPassBonus = DribblePower();
		degreesOfSuccess[3] = lastPassBonus;
		
		didSuccess = DribbleSucceeded();
		if(!didSuccess)
		{
			// Id 11 makes Intercepted pick the left or right cross at random, with the teams
			// swapped.
			Intercepted(11);
			return;
		}
		
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.NULL, Player.SkillID.Dribbling, Player.SkillID.Chasing, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log("Shot Failed");
			return;
		}
		
		didSuccess = vsKeeper(ShotType.OneOnOne, Player.SkillID.NULL, Player.SkillID.OneOnOne); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}//CtoC_Dribble ends
	
	/// <summary>
	/// Random bonus from 0 up to one below the weighted sum of the shooter's agility, speed and
	/// control. A sum of 90 yields 0 to 89, and a sum of 0 yields 0.
	/// </summary>
	private int DribblePower()
	{
		int lastPassBonus;
		FieldPlayer thisPlayer = shooter.GetComponent<FieldPlayer>();
		int lastPassFactor = 
			(int)(GetParameter(thisPlayer, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_AGILITY_FACTOR").floatValue) + 
			(int)(GetParameter(thisPlayer, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_SPEED_FACTOR").floatValue) + 
			(int)(GetParameter(thisPlayer, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_CONTROL_FACTOR").floatValue);
		lastPassBonus = UnityEngine.Random.Range(0, lastPassFactor);
		return lastPassBonus;
	} // DribblePower ends
	
	/// <summary>
	/// Gives initiatorOpponent one roll with Intercept or BallHunter, whichever has the higher
	/// ratio (BallHunter on ties). Success stops the dribble and records interceptor for
	/// Intercepted; failure lets the dribble through. No stat contest is involved.
	/// </summary>
	private bool DribbleSucceeded()
	{
		int interceptRatio = 0;
		Player.SkillID chosenSkill = Player.SkillID.Intercept;
		FieldPlayer thisPlayer = initiatorOpponent.GetComponent<FieldPlayer>();
		
		interceptRatio = thisPlayer.GetSkillUseRatioByLogicID(Player.SkillID.Intercept);
		if(thisPlayer.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= interceptRatio)
		{
			chosenSkill = Player.SkillID.BallHunter;
			interceptRatio = thisPlayer.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
		}
		
		// The roll runs from 0 to 99, so a ratio of 35 succeeds on 0 to 34, 35 times in 100.
		int useSkill = Random.Range(0, 100);
		// The display slot is written only when the static lookup over ownedSkill gives a positive
		// ratio.
		if(Player.GetSkillUseRatioByLogicID(chosenSkill, thisPlayer.ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = chosenSkill + "," + useSkill + "," + interceptRatio + "," + thisPlayer.GetSkillRatioMutiplier();
		}
		if(useSkill < interceptRatio)
		{
			Debug.Log (thisPlayer.GetSkillNameByLogicID(chosenSkill));
			initiaterOpponentSkill = chosenSkill;
			interceptor = initiatorOpponent;
			return false;
		}
		return true;
		
	}
	
	/// <summary>
	/// Returns the first dribble skill with a use ratio above zero, in the order DribbleMaster,
	/// CutInDribble, Dribbling, or NULL when none qualifies. The cut-in dribble scene feeds the
	/// result to CanShoot and vsKeeper.
	/// </summary>
	private Player.SkillID CutInDribbleSkill(FieldPlayer dribbler)
	{
		int skillRatio = dribbler.GetSkillUseRatioByLogicID(Player.SkillID.DribbleMaster);
		int intensity = 0;
		
		if(skillRatio > 0)
		{
			return Player.SkillID.DribbleMaster;
		}
		
		skillRatio = dribbler.GetSkillUseRatioByLogicID(Player.SkillID.CutInDribble);
		if(skillRatio > 0)
		{
			return Player.SkillID.CutInDribble;
		}
		
		skillRatio = dribbler.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling);
		if(skillRatio > 0)
		{
			return Player.SkillID.Dribbling;
		}
		
		return Player.SkillID.NULL;
	}
	#endregion

	#region C to C Through Scene
	/// <summary>
	/// Through ball. A passer from role group 2 and a forward from role group 3 face defenders;
	/// then come the pass, the shot check and a one-on-one against the keeper.
	/// </summary>
	public void CtoC_Through()
	{
		SelectLastPasser(2, 8); // センターバック（プレーヤー）
		SelectLastPasserOpponent(2, 9); // センターフォワード（CPU）
		SelectShooter(3, 6, false, false); // フォワード（プレーヤー）
		SelectShooterOpponent(13, 9); // ディフェンダー（CPU）
		
		// No passer or defender skill is passed here; only the chasing check can fire.
		didSuccess = LastPass(8, 9, Player.SkillID.NULL, Player.SkillID.NULL, true);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		didSuccess = vsKeeper(ShotType.OneOnOne, Player.SkillID.ControlShot, Player.SkillID.OneOnOne); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion
	
	#region C to C CounterAttack Scene
	/// <summary>
	/// Counter attack with no initiation or pass contest. The shot check uses whatever
	/// lastPassBonus holds on entry.
	/// </summary>
	public void CtoC_Counter()
	{
		SelectLastPasser(13, 7); // ディフェンダー（CPU）
		SelectShooter(3, 4, false, false); // フォワード（プレーヤー）
		SelectShooterOpponent(13, 4); // ディフェンダー（CPU）
		
		// This local shadows the shooter field, so the field is reached through this.shooter.
		FieldPlayer shooter = this.shooter.GetComponent<FieldPlayer>();
		// Slot 3 shows speed plus agility in place of a pass margin.
		degreesOfSuccess[3] = GetParameter(shooter, 4) + GetParameter(shooter, 6);
		
		didSuccess = CanShoot(ShotType.Counter, Player.SkillID.NULL, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		
		didSuccess = vsKeeper(ShotType.OneOnOne, Player.SkillID.ControlShot, Player.SkillID.OneOnOne); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion
	
	#region C to C PostPlay Scene
	/// <summary>
	/// Central post play. A high ball goes to the post player (PostPlayForHighBall), then a
	/// counter-style shot check and a kick against the keeper follow.
	/// </summary>
	public void CtoC_PostPlay()
	{
		SelectLastPasser(6, 5); // ディフェンダー（プレーヤー）
		SelectLastPasserOpponent(13, 5); // ディフェンダー（CPU）
		SelectShooter(3, 4, false, false); // フォワード（プレーヤー）
		SelectShooterOpponent(13, 4); // ディフェンダー（CPU）
		
		didSuccess = PostPlayForHighBall();
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		// CanShoot turns PostPlay into TargetMan before rolling it.
		didSuccess = CanShoot(ShotType.Counter, Player.SkillID.PostPlay, Player.SkillID.Fantasista, Player.SkillID.SuperClear, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.SuperSaving); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion
	
	#region C to L OneTwo Scene
	/// <summary>
	/// Left one-two; sets reverseFlag to true.
	/// </summary>
	public void CtoL_OneTwo()
	{
		CtoSide_OneTwo(Side.Left);
	}
	
	/// <summary>
	/// Right one-two; sets reverseFlag to false.
	/// </summary>
	public void CtoR_OneTwo()
	{
		CtoSide_OneTwo(Side.Right);
	}
	
	/// <summary>
	/// One-two. The initiator also becomes the shooter and its opponent the shooter opponent, so
	/// the return pass goes back to the player who started the move.
	/// </summary>
	private void CtoSide_OneTwo(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = true;
		}
		else
		{
			reverseFlag = false;
		}
		
		if(side == Side.Left)
		{
			SelectItitiator(2, 6); // センターハーフ（プレーヤー）
			SelectInitiatorOpponent(12, 9, Player.SkillID.Chasing); // ディフェンダー（CPU）
			SelectLastPasser(0, 7); // MF（プレーヤー）
			SelectLastPasserOpponent(11, 9); // ディフェンダー（CPU）
			
			// Copied after selection, so the shooter inherits the initiator's skills and opponent.
			shooter = initiator;
			shooterOpponent = initiatorOpponent;
		}
		else
		{
			SelectItitiator(2, 6); // センターハーフ（プレーヤー）
			SelectInitiatorOpponent(12, 9, Player.SkillID.Chasing);
			SelectLastPasser(1, 7); // MF(プレーヤー）
			SelectLastPasserOpponent(10, 9); // ディフェンダー（CPU）
			
			shooter = initiator;
			shooterOpponent = initiatorOpponent;
		}
		
		// With Chasing, the defender can drain the initiator and reduce lastPassBonus.
		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Chasing);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.InitiateFailed;
			return;
		}
		
		// The defender's initiation skill carries into the shot phase as the shooter opponent's
		// skill; the display marks it with a roll of 100.
		if(initiaterOpponentSkill != Player.SkillID.NULL)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = initiaterOpponentSkill + ",100," + shooterOpponent.GetComponent<FieldPlayer>().GetSkillRatioMutiplier() + "," + shooterOpponent.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
		}
		if(shooterOpponent.GetComponent<FieldPlayer>().CanUseSkill())
		{
			shooterOpponentSkill = initiaterOpponentSkill;
		}
		else
		{
			shooterOpponentSkill = Player.SkillID.NULL;
		}
		
		// With isChasing false there is no chasing roll; only the passer's Overlap or its fallback
		// can fire.
		didSuccess = LastPass(7, 9, Player.SkillID.Overlap, Player.SkillID.NULL, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			return;
		}
		
		
		// A foul on the return pass becomes a short-range free kick with id 27.
		didSuccess = isFauled(lastPasser, lastPasserOpponent, 8, 9);
		if(didSuccess)
		{
			FinishPatternID = 27;
			ShortRange_FreeKick();
			return;
		}
		
		
		// An initiation skill moves to the shooter's third-skill slot, because the initiator is
		// the shooter here, and initiaterUsedSkill is cleared.
		if(initiaterUsedSkill != Player.SkillID.NULL)
		{
			shooterThirdSkill = initiaterUsedSkill;
			initiaterUsedSkill = Player.SkillID.NULL;
		}
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.DirectShot, Player.SkillID.PunchingSave); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}//CtoL_OneTwo ends
	#endregion

	#region L to C EarlyCross Scene
	/// <summary>
	/// Left early cross; SelectCutIn may hand it to LtoC_CutInDribble.
	/// </summary>
	public void LtoC_EarlyCross()
	{
		SideToC_EarlyCross(Side.Left);
	}
	#endregion

	#region R to C EarlyCross Scene
	/// <summary>
	/// Right early cross; SelectCutIn may hand it to RtoC_CutInDribble.
	/// </summary>
	public void RtoC_EarlyCross()
	{
		SideToC_EarlyCross(Side.Right);
	}
	#endregion

	#region Shared Method - EarlyCross Scene
	/// <summary>
	/// Early cross from a flank. It may switch to a cut-in dribble but never to a backpass, because
	/// SelectCutIn answers No to retreat in patterns 2 and 3. Otherwise come the pass, a diving
	/// shot check and the keeper.
	/// </summary>
	private void SideToC_EarlyCross(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}

		if(side == Side.Left)
		{
			SelectLastPasser(0, 7); // GKを除く全員（プレーヤー
			SelectLastPasserOpponent(1, 9); // ディフェンダー（CPU）
			SelectShooter(7, 6, false, true); // フォワード（プレーヤー）
			SelectShooterOpponent(12, 4); // ディフェンダー（CPU）
		}
		else
		{
			SelectLastPasser(1, 7); // GKを除く全員（プレーヤー
			SelectLastPasserOpponent(0, 9); // ディフェンダー（CPU）
			SelectShooter(7, 6, false, true); // フォワード（プレーヤー）
			SelectShooterOpponent(12, 4); // ディフェンダー（CPU）
		}
		
		CutInOrRetreat choice = SelectCutIn(lastPasser.GetComponent<FieldPlayer>(), 
		                                    shooter.GetComponent<FieldPlayer>(),
		                                    shooterOpponent.GetComponent<FieldPlayer>(),
		                                    side);
		// Select Cutin to Dribble
		if(choice == CutInOrRetreat.CutInDribble)
		{
			if(side == Side.Left)
			{
				LtoC_CutInDribble();
			}
			else
			{
				RtoC_CutInDribble();
			}
			return;
		}
		
		// paramID 2 uses the passer's Kick; defParamID 9 adds a weighted second Defense term to
		// the defender.
		didSuccess = LastPass(2, 9, Player.SkillID.NULL, Player.SkillID.NULL, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		// DiveToCross lets CanShoot choose between a diving header and a direct shot.
		didSuccess = CanShoot(ShotType.DiveToCross, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		// キーパー vs フォワード
		didSuccess = vsKeeper(whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.SuperSaving);
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion

	#region Shared Method - PostPlay Scene
	private int PostPlayShort()
	{
		int lastPassBonus = 0; // フィニッシュ開始時、forwardの最初にもっていけるバーの初期値
		
		return lastPassBonus;
	}
	#endregion
	
	#region L to L Short Pass in Short Range Scene
	/// <summary>
	/// Short pass on the left flank; sets reverseFlag to false.
	/// </summary>
	public void LtoL_ShortPass()
	{
		SideToSide_ShortPass(Side.Left);
	}
	#endregion
	
	#region R to R short Pass in Short Range Scene
	/// <summary>
	/// Short pass on the right flank; sets reverseFlag to true.
	/// </summary>
	public void RtoR_ShortPass()
	{
		SideToSide_ShortPass(Side.Right);
	}
	#endregion
	
	#region Shared Method - ShortPass
	/// <summary>
	/// Short combination on one flank. After initiation and pass, the passer may finish alone with
	/// CutInShot; otherwise a foul check can lead to a penalty, and then the shot check and the
	/// keeper follow.
	/// </summary>
	private void SideToSide_ShortPass(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}

		if(side == Side.Left)
		{
			SelectItitiator(0, 8); // ディフェンダー（プレーヤー）
			SelectInitiatorOpponent(12, 9, Player.SkillID.NULL); // ディフェンダー（CPU）
			SelectLastPasser(0, 8); // ディフェンダー（プレーヤー）
			SelectLastPasserOpponent(11, 5); //  MF（CPU）
			
			SelectShooter(3, 6, true, false); // フォワード（プレーヤー）
			SelectShooterOpponent(13, 9); // ディフェンダー（CPU）
		}
		else
		{
			SelectItitiator(1, 8); // ディフェンダー（プレーヤー）
			SelectInitiatorOpponent(12, 9, Player.SkillID.NULL); // ディフェンダー（CPU）
			SelectLastPasser(1, 8); // ディフェンダー（プレーヤー）
			SelectLastPasserOpponent(10, 5); //  MF（CPU）
			
			SelectShooter(3, 6, true, false); // フォワード（プレーヤー）
			SelectShooterOpponent(13, 9); // ディフェンダー（CPU）
		}
		
		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.NULL);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.InitiateFailed;
			return;
		}
		
		// CutInDribble as the passer's skill falls back to DribbleMaster in
		// AnotherLastPasserSkill.
		didSuccess = LastPass(8, 9, Player.SkillID.CutInDribble, Player.SkillID.NULL, true);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			return;
		}
		
		
		// Runs after the pass, so a cut-in shot uses the pass margin; its goal skips vsKeeper
		// entirely.
		didSuccess = LastPasserCutInShot();
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Cut In Shot !!");
			return;
		}
		// ファウルが起きたらPKへ切り替え
		didSuccess = isFauled(lastPasser, lastPasserOpponent, 8, 9);
		// A foul becomes a penalty. LevelOfSuccess stays Fauled and the penalty result goes to
		// result_PK.
		if(didSuccess)
		{
			LevelOfSuccess = Result.Fauled;
			
			PenaltyKick();
			
			return;
		}
		
		
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.SuperClear, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		
		didSuccess = vsKeeper(ShotType.ControlShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	
	/// <summary>
	/// Lets the last passer shoot with CutInShot. A single use roll decides it. On success the
	/// pass-style margin (weighted Control plus Assist plus lastPassBonus, against Defense plus a
	/// weighted second Defense) is computed for the display and the keeper. Goal credits the last
	/// passer because lastPasserUsedSkill becomes CutInShot.
	/// </summary>
	private bool LastPasserCutInShot()
	{
		// ラストパサーがカットインシュートで抜けるか
		FieldPlayer lastPasser = this.lastPasser.GetComponent<FieldPlayer>();
		int cutInShotRate = lastPasser.GetSkillUseRatioByLogicID(Player.SkillID.CutInShot);
		int useSkill = Random.Range(0, 100);
		if(Player.GetSkillUseRatioByLogicID(Player.SkillID.CutInShot, lastPasser.ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = Player.SkillID.CutInShot + "," + useSkill + "," + cutInShotRate + "," + lastPasser.GetSkillRatioMutiplier();
		}
		if(useSkill < cutInShotRate)
		{
			float baseDefToToughnessFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
			float baseAttackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;
			FieldPlayer defender = lastPasserOpponent.GetComponent<FieldPlayer>();
			int defenseFactor = GetParameter(defender, 9) + (int)(GetParameter(defender, 9) * baseDefToToughnessFactor); //Defense
			int attackFactor = (int)(GetParameter(lastPasser, 8) * baseAttackFactor) + GetParameter(lastPasser, 7) + lastPassBonus;
			degreesOfSuccess[2] = attackFactor;
			// Float Random.Range and then truncation: with randomAdjuster at 1.5, an attack of 80
			// becomes 80 to 120.
			attackFactor = (int)Random.Range(attackFactor, attackFactor * randomAdjuster);
			
			int defenseRandomFactor = (int)UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster);
			GainEXP(lastPasser);
			
			lastPassBonus = attackFactor - defenseRandomFactor;
			degreesOfSuccess[3] = lastPassBonus;
			// Slot 5 adds the skill's intensity to the margin.
			degreesOfSuccess[5] = lastPassBonus + lastPasser.GetSkillIntensityByLogicID(Player.SkillID.CutInShot);
			
			lastPasserUsedSkill = Player.SkillID.CutInShot;
			
			return true;
		}
		return false;
	}
	#endregion

	#region Shared Method - CornerKick Scene
	/// <summary>
	/// Left corner kick; reverseFlag is set to true.
	/// </summary>
	public void L_CornerKick()
	{
		Side_CornerKick(Side.Left);
	}

	/// <summary>
	/// Right corner kick; reverseFlag is set to false.
	/// </summary>
	public void R_CornerKick()
	{
		Side_CornerKick(Side.Right);
	}
	
	/// <summary>
	/// Corner kick. Both sides build the same players, and only reverseFlag differs. The kicker's
	/// delivery sets lastPassBonus, then the header check and the keeper follow. Skills are cleared
	/// first.
	/// </summary>
	private void Side_CornerKick(Side side)
	{
		
		ClearSkill();
		if(side == Side.Left)
		{
			reverseFlag = true;
		}
		else
		{
			reverseFlag = false;
		}
		
		if(side == Side.Left)
		{
			// The shooter is picked before the kicker so SelectCornerKicker can skip it.
			SelectShooter(20, 3, false, false);
			SelectCornerKicker(20);
			
			SelectItitiator(20, 2);
			SelectInitiatorOpponent(20, 9, Player.SkillID.NULL);
			SelectLastPasserOpponent(20, 9);
			SelectShooterOpponent(13, 3);
		}
		else
		{
			SelectShooter(20, 3, false, false);
			SelectCornerKicker(20);
			
			SelectItitiator(20, 2);
			SelectInitiatorOpponent(20, 9, Player.SkillID.NULL);
			SelectLastPasserOpponent(20, 9);
			SelectShooterOpponent(13, 3);
		}
		
		FieldPlayer lastPasser = this.lastPasser.GetComponent<FieldPlayer>();
		// Weighted control, kick and assist of the taker, then rolled from 0 to one below that
		// sum.
		lastPassBonus =
			(int)(GetParameter(lastPasser, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_CONTROL_FACTOR").floatValue) +
			(int)(GetParameter(lastPasser, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_KICK_FACTOR").floatValue) +
			(int)(GetParameter(lastPasser, 7) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_ASSIST_FACTOR").floatValue);
		lastPassBonus = UnityEngine.Random.Range(0, lastPassBonus);
		// Slot 3 shows the delivery margin.
		degreesOfSuccess[3] = lastPassBonus;
		
		didSuccess = CanShoot(ShotType.Head, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		// キーパー vs フォワード
		didSuccess = vsKeeper(whichTypeOfShot, Player.SkillID.SuperHeader, Player.SkillID.SuperSaving);
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion

	#region C to L PostPlay Scene
	/// <summary>
	/// Post play toward the left; sets reverseFlag to true.
	/// </summary>
	public void CtoL_PostPlay()
	{
		CtoSide_PostPlay(Side.Left);
	}

	/// <summary>
	/// Post play toward the right; sets reverseFlag to false.
	/// </summary>
	public void CtoR_PostPlay()
	{
		CtoSide_PostPlay(Side.Right);
	}

	/// <summary>
	/// Wing post play. A player from role group 6 holds the ball against the first two opposing
	/// field players, PostPlayPower turns that into lastPassBonus, then a header-style check and a
	/// one-on-one with the keeper follow.
	/// </summary>
	private void CtoSide_PostPlay(Side side)
	{
		// left or right
		if(side == Side.Left)
		{
			reverseFlag = true;
		}
		else
		{
			reverseFlag = false;
		}

		if(side == Side.Left)
		{
			SelectInitiatorOpponent(2, 9, Player.SkillID.Chasing);
			
			SelectPostPlayer();
			SelectPostPlayerOpponents(Side.Left);
			
			SelectShooter(0, 6, false, false);
			SelectShooterOpponent(11, 9);
			
			// The initiator is picked last, so it excludes the shooter and the post player
			// (lastPasser) already chosen.
			SelectItitiator(20, 8);
		}
		else
		{
			SelectInitiatorOpponent(2, 9, Player.SkillID.Chasing);
			
			SelectPostPlayer();
			SelectPostPlayerOpponents(Side.Right);
			
			SelectShooter(1, 6, false, false);
			SelectShooterOpponent(10, 9);
			
			SelectItitiator(20, 8);
		}
		
		didSuccess = InitiateAttack(7, Player.SkillID.Regista, Player.SkillID.Chasing);
		
		// Adds to whatever InitiateAttack left in lastPassBonus.
		lastPassBonus += PostPlayPower();
		degreesOfSuccess[3] = lastPassBonus;
		
		didSuccess = CanShoot(ShotType.Head, Player.SkillID.NULL, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		
		didSuccess = vsKeeper(ShotType.OneOnOne, Player.SkillID.DirectShot, Player.SkillID.PunchingSave); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}

	/// <summary>
	/// Builds the post player's margin. It starts with weighted toughness against the first
	/// defender, adds weighted assist against the second defender's toughness and defence, and
	/// subtracts a chasing skill's intensity. A PostPlay or TargetMan intensity is then added, and
	/// the result is rolled upward by up to the post player's toughness.
	/// </summary>
	private int PostPlayPower()
	{
		int lastPassBonus = 0; // フィニッシュ開始時、forwardの最初にもっていけるバーの初期値
		int useSkill = 0;
		int skillRatio = 0;
		int intensity = 0;
		
		bool doesPlayerYaocho = false;
		bool doesOpponentYaocho = false;
		// isYaocho is asked once and stored in the flag for the attacking or the defending side.
		if(team == playerTeam)
		{
			doesPlayerYaocho = isYaocho();
		}
		else
		{
			doesOpponentYaocho = isYaocho();
		}
		
		
		FieldPlayer postPlayer = lastPasser.GetComponent<FieldPlayer>();
		FieldPlayer postOppPlayer1 = anotherPostPlayerOpponent.GetComponent<FieldPlayer>();
		FieldPlayer postOppPlayer2 = lastPasserOpponent.GetComponent<FieldPlayer>();
		
		// タフネスのポジションごとの違いを基礎値に組み込む
		lastPassBonus = 
			(int)(GetParameter(postPlayer, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_LR_FORWARD_TOUGHNESS_FACTOR").floatValue) - 
			(int)(GetParameter(postOppPlayer1, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_1").floatValue);
		// Slot 2 shows this duel plus the margin the field already held.
		degreesOfSuccess[2] = lastPassBonus + this.lastPassBonus;
		
		// アシスト力、タフネス、デフェンスの選手能力分のバー数を加減する
		lastPassBonus = lastPassBonus + 
			(int)(GetParameter(postPlayer, 7) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_LR_FORWARD_ASSIST_FACTOR").floatValue) - 
			(int)(GetParameter(postOppPlayer2, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_2").floatValue) - 
			(int)(GetParameter(postOppPlayer2, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_LR_DEFENDER_DEFENSE_FACTOR").floatValue);
		
		// DFでボールを奪ったのかを判定。
		// 使用頻度が一番高いスキルを使用
		Player.SkillID chosenSkill = Player.SkillID.Chasing;
		
		skillRatio = postOppPlayer2.GetSkillUseRatioByLogicID(Player.SkillID.Chasing);
		// BallHunter takes over on equal ratios.
		if(postOppPlayer2.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= skillRatio)
		{
			skillRatio = postOppPlayer2.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
			chosenSkill = Player.SkillID.BallHunter;
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		// When doesOpponentYaocho holds and the ratio is positive, the roll is pinned to ratio -
		// 1, which always succeeds.
		if(skillRatio > 0 && doesOpponentYaocho)
		{
			useSkill = skillRatio - 1;
		}
		
		if(Player.GetSkillUseRatioByLogicID(chosenSkill, postOppPlayer2.ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.LastPasserOponentSkill] = chosenSkill + "," + useSkill + "," + skillRatio + "," + postOppPlayer2.GetSkillRatioMutiplier();
		}
		if(useSkill < skillRatio)
		{
			intensity = postOppPlayer2.GetSkillIntensityByLogicID(chosenSkill);
			lastPasserOponentSkill = chosenSkill;
			
			GainEXP(postOppPlayer2);
			
			// 吸収した選手は（サイドアタッカー）大きくスタミナを消耗する
			ChasedAndTired(intensity, postPlayer);
			
			// 吸収した数値はバー数から減らしておく
			lastPassBonus = lastPassBonus - intensity;
		}
		
		// ポストプレー・ターゲットマンの有無判定
		// 使用頻度が一番高いスキルを使用
		useSkill = 0;
		skillRatio = 0;
		intensity = 0;
		chosenSkill = Player.SkillID.TargetMan;
		
		int postPlayRatio = postPlayer.GetSkillUseRatioByLogicID(Player.SkillID.PostPlay);
		int targetManRatio = postPlayer.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
		int baseSkillRatio = 0;
		bool useful = false;
		// Strictly greater, so equal ratios choose TargetMan.
		if(postPlayRatio > targetManRatio)
		{
			chosenSkill = Player.SkillID.PostPlay;
			skillRatio = postPlayRatio;
			baseSkillRatio = targetManRatio;
		}
		else
		{
			chosenSkill = Player.SkillID.TargetMan;
			skillRatio = targetManRatio;
			baseSkillRatio = postPlayRatio;
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesOpponentYaocho)
		{
			useSkill = skillRatio - 1;
		}
		
		if(useSkill < skillRatio)
		{
			useful = true;
		}
		if(Player.GetSkillUseRatioByLogicID(chosenSkill, postPlayer.ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = chosenSkill + "," + useSkill + "," + skillRatio + "," + postPlayer.GetSkillRatioMutiplier();
		}
		
		if(useful)
		{
			intensity = postPlayer.GetSkillIntensityByLogicID(chosenSkill);
			lastPasserUsedSkill = chosenSkill;
			
			GainEXP(postPlayer);
			
			// サイドアタッカーのバー数を足しておく
			lastPassBonus = lastPassBonus + intensity;
		}
		
		// Final roll: a margin of 20 with toughness 40 becomes 20 to 59.
		lastPassBonus = UnityEngine.Random.Range(lastPassBonus, lastPassBonus + GetParameter(postPlayer, 5));
		
		return lastPassBonus;
	}
	#endregion

	#region Cross Scene with C Backpass
	/// <summary>
	/// Left backpass variant, reached from SideToC_Cross when SelectCutIn answers Retreat.
	/// </summary>
	public void LtoC_Cross_backpass()
	{
		SideToC_Cross_backpass(Side.Left);
	}
	
	/// <summary>
	/// Right backpass variant, reached the same way.
	/// </summary>
	public void RtoC_Cross_backpass()
	{
		SideToC_Cross_backpass(Side.Right);
	}
	
	/// <summary>
	/// Backpass after a cross. It reuses the initiator, last passer and opponents already in the
	/// fields and reselects only the shooter, from role group 2 with overlap allowed. Then come the
	/// cross scene's initiation, pass and foul steps, and a kick against the keeper.
	/// </summary>
	private void SideToC_Cross_backpass(Side side)
	{
		// left or right
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}
		
		// set finishPatternID manually
		if(side == Side.Left)
		{
			// The id is set here because the cross id is still in place on entry.
			// AnotherLastPasserSkill checks 23 and 24, and vsKeeper raises the keeper factor for
			// 23.
			FinishPatternID = 23;
			SelectShooter(2, 2, true, false);
		}
		else
		{
			FinishPatternID = 24;
			SelectShooter(2, 2, true, false);
		}
		
		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Intercept);
		if(!didSuccess)
		{
			if(side == Side.Left)
			{
				// The interception replays as the opposite-side cross with the teams swapped.
				Intercepted(1);
			}
			else
			{
				Intercepted(0);
			}
			return;
		}
		
		didSuccess = LastPass(4, 4, Player.SkillID.Overlap, Player.SkillID.Sprint, true);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		didSuccess = isFauled(lastPasser, lastPasserOpponent, 4, 4);
		if(didSuccess)
		{
			FinishPatternID = 21;
			L_FreeKick();
			return;
		}
		
		didSuccess = CanShoot(ShotType.Kick, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.SuperClear, false); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.SuperSaving); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion
	
	#region Odd Cutin Scenes
	/// <summary>
	/// Left cut-in dribble, reached from SideToC_Cross or SideToC_EarlyCross when SelectCutIn
	/// answers CutInDribble.
	/// </summary>
	public void LtoC_CutInDribble()
	{
		SidetoC_CutInDribble(Side.Left);
	}
	
	/// <summary>
	/// Right cut-in dribble, reached the same way.
	/// </summary>
	public void RtoC_CutInDribble()
	{
		SidetoC_CutInDribble(Side.Right);
	}
	
	/// <summary>
	/// Cut-in dribble from a flank. The dribbler acts as both last passer and shooter, and
	/// DribblePower seeds the margin. The defender in lastPasserOpponent, which this method does
	/// not choose, may chase it down. The shot check and the keeper contest then use the dribbler's
	/// best dribble skill.
	/// </summary>
	private void SidetoC_CutInDribble(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}
		
		if(side == Side.Left)
		{
			FinishPatternID = 25;
			
			SelectCutInDribbler(Side.Left);
			// The dribbler fills both roles, so the shot phase reads one player as passer and
			// shooter.
			lastPasser = shooter;
			SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept);
			SelectShooterOpponent(13, 9);
		}
		else
		{
			FinishPatternID = 26;
			SelectCutInDribbler(Side.Right);
			lastPasser = shooter;
			SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept);
			SelectShooterOpponent(13, 9);
		}
		
		// NULL when the dribbler has none of the three dribble skills; CanShoot and vsKeeper then
		// get no scene skill.
		Player.SkillID skillID = CutInDribbleSkill(shooter.GetComponent<FieldPlayer>());
		
		lastPassBonus = DribblePower();
		
		// The local named dribbler holds lastPasserOpponent, the defender, with the value left by
		// the scene that called this one.
		FieldPlayer dribbler = lastPasserOpponent.GetComponent<FieldPlayer>();
		Player.SkillID chosenSkill = Player.SkillID.Chasing;
		int chasingRatio = dribbler.GetSkillUseRatioByLogicID(Player.SkillID.Chasing);
		if(dribbler.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= chasingRatio)
		{
			chasingRatio = dribbler.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
			chosenSkill = Player.SkillID.BallHunter;
		}
		// No roll at all when neither chasing skill has a positive ratio, so the display slot is
		// left untouched.
		if(chasingRatio > 0)
		{
			int useSkill = UnityEngine.Random.Range(0, 100);
			if(Player.GetSkillUseRatioByLogicID(chosenSkill, dribbler.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserOponentSkill] = chosenSkill + "," + useSkill + "," + chasingRatio + "," + dribbler.GetSkillRatioMutiplier();
			}
			if(useSkill < chasingRatio)
			{
				int intensity = dribbler.GetSkillIntensityByLogicID(chosenSkill);
				lastPasserOponentSkill = chosenSkill;
				
				GainEXP(dribbler);
				
				// 吸収した選手は（サイドアタッカー）大きくスタミナを消耗する
				ChasedAndTired(intensity, shooter.GetComponent<FieldPlayer>());
				
				// 吸収した数値分バーを減らす
				lastPassBonus -= intensity;
			}
		}
		degreesOfSuccess[3] = lastPassBonus;
		
		// Passing skillID as the shooter skill lets a fired dribble skill end CanShoot early;
		// CanShoot rolls Dribbling as DribbleMaster.
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.NULL, skillID, Player.SkillID.NULL, false);
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		// キーパー vs フォワード
		didSuccess = vsKeeper(ShotType.ControlShot, skillID, Player.SkillID.SuperSaving);
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
	}
	#endregion
	
	#region Cutin To Shot Scene
	/// <summary>
	/// Left cut-in shot; the defenders come from the opposite-flank mapping.
	/// </summary>
	public void LtoC_CutInShot()
	{
		SideToC_CutInShot(Side.Left);
	}
	
	/// <summary>
	/// Right cut-in shot.
	/// </summary>
	public void RtoC_CutInShot()
	{
		SideToC_CutInShot(Side.Right);
	}
	
	// サイドからセンターへのカットインシュート
	private void SideToC_CutInShot(Side side)
	{
		// left or right
		if(side == Side.Left)
		{
			// A game constant can override the initiator's role group when it exists; otherwise
			// group 4 is used on the left and group 5 on the right.
			reverseFlag = false;
			if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("LTOC_CUTINSHOT_SELECTINITIATOR_ROLE"))
			{
				SelectItitiator(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LTOC_CUTINSHOT_SELECTINITIATOR_ROLE").intValue, 8);
			}
			else
			{
				SelectItitiator(4, 8);
			}
			
			SelectShooter(0, 6, false, false);
			// A left cut-in uses the Side.Right defender mapping, and the reverse on the other
			// flank.
			SelectDefendersInCutInShotScene(Side.Right);
		}
		else
		{
			reverseFlag = true;
			if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("RTOC_CUTINSHOT_SELECTINITIATOR_ROLE"))
			{
				SelectItitiator(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RTOC_CUTINSHOT_SELECTINITIATOR_ROLE").intValue, 8);
			}
			else
			{
				SelectItitiator(5, 8);
			}
			
			SelectShooter(1, 6, false, false);
			SelectDefendersInCutInShotScene(Side.Left);
		}
		
		// Reset because CutInShot adds to lastPassBonus and this scene has no earlier phase.
		lastPassBonus = 0;
		didSuccess = CutInShot(); // フォワード（プレーヤー）
		if(!didSuccess)
		{
			// On failure, slot 4 shows the losing margin CutInShot left.
			degreesOfSuccess[4] = lastPassBonus;
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		}
		
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.PunchingSave); // キーパー（CPU）
		if(didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning("Goaled");
			return;
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning("Keeper Saved");
			return;
		}
		
	}
	
	/// <summary>
	/// Fills four opposing roles for the cut-in-shot scene from fixed role groups, each skipping
	/// players already used. The side back is chosen by back-line size, initiatorOpponent from
	/// group 10 or 11, lastPasserOpponent from group 9 and shooterOpponent from group 12.
	/// </summary>
	private void SelectDefendersInCutInShotScene(Side side)
	{
		Team opposingTeam;
		GameObject defenderInstance;
		int i;
		i = 0;
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		//シーン表示用サイドバックを登録しておく
		defenderInstance = opposingTeam.fieldPlayers[0];
		
		// The back-line size from role group 13 picks the side back's index; a size other than 2
		// to 4 leaves sideBackInCutInShotScene as it was.
		int defendersInColumn = opposingTeam.roleIndex[13].Length;
		if(side == Side.Left)
		{
			if(defendersInColumn == 2)//2-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[0];
			}
			else if(defendersInColumn == 3)//3-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[0];
			}
			else if(defendersInColumn == 4)//4-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[2];
			}
		}
		else if(side== Side.Right)
		{
			if(defendersInColumn == 2)//2-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[1];
			}
			else if(defendersInColumn == 3)//3-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[2];
			}
			else if(defendersInColumn == 4)//4-x
			{
				sideBackInCutInShotScene = opposingTeam.fieldPlayers[3];
			}
		}
		Debug.Log(sideBackInCutInShotScene);
		
		var columnParticipants = 0;
		
		if(side == Side.Left)
		{
			columnParticipants = opposingTeam.roleIndex[10].Length;
			var arrayData = new int[columnParticipants];
			opposingTeam.roleIndex[10].CopyTo(arrayData, 0);

			// Setting i to the count ends the loop, so the first eligible player in group order is
			// taken.
			for(; i < columnParticipants; i++)
			{
				if(opposingTeam.fieldPlayers[arrayData[i]] != sideBackInCutInShotScene)
				{
					initiatorOpponent = opposingTeam.fieldPlayers[arrayData[i]];
					i = columnParticipants;
				}
			}
			i = 0;
		}
		//右のサイドバック探し開始
		else if(side == Side.Right)
		{
			columnParticipants = opposingTeam.roleIndex[11].Length;
			var arrayData = new int[columnParticipants];
			opposingTeam.roleIndex[11].CopyTo(arrayData, 0);
			
			Debug.Log(columnParticipants);
			for(; i < columnParticipants; i++)
			{
				Debug.Log(opposingTeam.fieldPlayers[arrayData[i]]);
				if(opposingTeam.fieldPlayers[arrayData[i]] != sideBackInCutInShotScene)
				{
					initiatorOpponent = opposingTeam.fieldPlayers[arrayData[i]];
					i = columnParticipants;
				}
			}		
			i = 0;
		}
		//右のサイドバック探し終了
		
		//CH選択開始
		columnParticipants = opposingTeam.roleIndex[ 9].Length;
		var RoleDataArrayCH = new int[columnParticipants];
		opposingTeam.roleIndex[ 9].CopyTo(RoleDataArrayCH, 0);
		if(side == Side.Left)
		{
			// There is no break, so each match overwrites the one before. The left side ends with
			// the last eligible player of group 9; the right side, scanning backwards, ends with
			// the first.
			for(i = 0; i < columnParticipants; i++)
			{
				defenderInstance = opposingTeam.fieldPlayers[RoleDataArrayCH[i]];
				if(defenderInstance != sideBackInCutInShotScene && defenderInstance != initiatorOpponent )
				{
					lastPasserOpponent = defenderInstance;
				}
			}
		}
		// 逆サイドのCHの選択開始
		else if(side == Side.Right)
		{
			for(i = columnParticipants -1; i >= 0; i--)
			{
				defenderInstance = opposingTeam.fieldPlayers[RoleDataArrayCH[i]];
				if(defenderInstance != sideBackInCutInShotScene  && defenderInstance != initiatorOpponent)
				{
					lastPasserOpponent = defenderInstance;
				}
			}
		}
		// 逆サイドのCHの選択処理終了
		// CBの選択
		var  columnParticipantsCF = defendersInColumn;
		// The copy buffer is sized from group 13, so group 12 must not hold more entries, because
		// Array.CopyTo throws otherwise. Unfilled slots stay 0 and point at fieldPlayers[0].
		var RoleDataArrayCF = new int[columnParticipantsCF];
		opposingTeam.roleIndex[12].CopyTo(RoleDataArrayCF, 0);
		
		if(side == Side.Left)
		{
			for(i = 0; i < columnParticipantsCF; i++)
			{
				defenderInstance = opposingTeam.fieldPlayers[RoleDataArrayCF[i]];
				if(defenderInstance != sideBackInCutInShotScene  && defenderInstance != initiatorOpponent && defenderInstance != lastPasserOpponent)
				{
					shooterOpponent = defenderInstance;
				}
			}
		}
		// 逆サイドのCBの選択開始
		else if(side == Side.Right)
		{
			// The backward scan on the right again leaves the first eligible player in group
			// order.
			for(i = columnParticipantsCF -1 ; i >= 0; i--)
			{
				defenderInstance = opposingTeam.fieldPlayers[RoleDataArrayCF[i]];
				if(defenderInstance != sideBackInCutInShotScene && defenderInstance != initiatorOpponent && defenderInstance != lastPasserOpponent)
				{
					shooterOpponent = defenderInstance;
				}
			}
		}
	}
	
	/// <summary>
	/// Three contests in a row feed lastPassBonus. First the initiator's control meets two
	/// defenders. Then the shooter's speed, plus a dribble skill, meets the side back, who may add
	/// Sprint. Last comes a duel of shooter control plus the margin against shooterOpponent, who
	/// can block outright with DefenseCovering unless CutInShot fired. Returns true when that last
	/// duel is not lost.
	/// </summary>
	public bool CutInShot()
	{
		int offenseFactor;
		int defenseFactor;
		
		FieldPlayer cutInShotPlayer = initiator.GetComponent<FieldPlayer>();
		FieldPlayer defenderVSCutIn = initiatorOpponent.GetComponent<FieldPlayer>();
		FieldPlayer backPlayer = lastPasserOpponent.GetComponent<FieldPlayer>();
		
		// アタック
		// カットインシュートの勝率判定は個人で判定
		// オフェンス側
		offenseFactor = (int)(GetParameter(cutInShotPlayer, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_CONTROL_RATIO_1").floatValue);
		// ディフェンス側
		defenseFactor = (int) (GetParameter(defenderVSCutIn, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_1").floatValue)
			+ (int)(GetParameter(backPlayer, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_2").floatValue);
		Debug.Log ("Offense Param = " + offenseFactor);
		Debug.Log ("Defense Param = " + defenseFactor);
		// cutInFactor and defenseRandomFactor are reused by each stage, and degreesOfSuccess slots
		// 0 to 4 capture them in turn.
		int cutInFactor = (int)UnityEngine.Random.Range(offenseFactor, offenseFactor * randomAdjuster);
		degreesOfSuccess[0] = cutInFactor;
		int defenseRandomFactor = (int)UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster);
		if(cutInFactor > defenseRandomFactor)
		{
			GainEXP(cutInShotPlayer);
			ReduceFieldPlayerEnergy(cutInShotPlayer);
		}
		else
		{
			GainEXP(defenderVSCutIn);
			ReduceFieldPlayerEnergy(defenderVSCutIn);
			
			GainEXP(backPlayer);
			ReduceFieldPlayerEnergy(backPlayer);
		}
		
		// The first stage's difference, positive or negative, carries into the later stages.
		lastPassBonus += cutInFactor - defenseRandomFactor;
		degreesOfSuccess[1] = lastPassBonus;
		// From here on, cutInShotPlayer is the shooter and backPlayer the side back.
		cutInShotPlayer = shooter.GetComponent<FieldPlayer>();
		backPlayer = sideBackInCutInShotScene.GetComponent<FieldPlayer>();
		
		// スピードでのぶち抜き
		// ドリブルのぶち抜きの勝率判定は個人で判定
		// OFF側
		offenseFactor = (int)(GetParameter(cutInShotPlayer, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_ATK_SPEED_RATIO").floatValue);
		// DEF側
		defenseFactor = (int)(GetParameter(backPlayer, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEF_SPEED_RATIO").floatValue);
		
		cutInFactor = (int)UnityEngine.Random.Range(offenseFactor, offenseFactor * randomAdjuster);
		degreesOfSuccess[2] = lastPassBonus + cutInFactor;
		defenseRandomFactor = (int)UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster);
		
		bool skillSuccess = false;
		bool dribblingSuccess = false;
		Player.SkillID skillID = Player.SkillID.CutInShot;
		int skillRatio = cutInShotPlayer.GetSkillUseRatioByLogicID(skillID);
		int level = cutInShotPlayer.GetSkillLevelByLogicID(skillID);
		int useSkill;
		// A fired CutInShot also counts as the dribble, and it exempts the shooter from the
		// DefenseCovering block later.
		if(skillRatio > 0)
		{
			useSkill = UnityEngine.Random.Range(0, 100);
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = skillID + "," + useSkill + "," + skillRatio + "," + cutInShotPlayer.GetSkillRatioMutiplier();
			if(useSkill < skillRatio)
			{
				skillSuccess = true;
				dribblingSuccess = true;
				shooterUsedSkill = skillID;
			}
		}
		if(!dribblingSuccess)
		{
			// プロパーカットインドリブル
			int cutInRatio = cutInShotPlayer.GetSkillLevelByLogicID(Player.SkillID.CutInDribble);
			int dribbleRatio = cutInShotPlayer.GetSkillLevelByLogicID(Player.SkillID.Dribbling);
			int masterRatio = cutInShotPlayer.GetSkillLevelByLogicID(Player.SkillID.DribbleMaster);
			// Chosen by skill level. DribbleMaster wins ties with either other skill, and
			// CutInDribble is chosen when it is above DribbleMaster and not below Dribbling.
			// Levels of 3, 3 and 2 (cut-in, dribbling, master) pick CutInDribble.
			if(masterRatio >= dribbleRatio && masterRatio >= cutInRatio)
			{
				skillID = Player.SkillID.DribbleMaster;
			}
			else if(cutInRatio > masterRatio && cutInRatio >= dribbleRatio)
			{
				skillID = Player.SkillID.CutInDribble;
			}
			else
			{
				skillID = Player.SkillID.Dribbling;
			}
			skillRatio = cutInShotPlayer.GetSkillUseRatioByLogicID(skillID);
			
			// 確率を求める
			useSkill = UnityEngine.Random.Range(0, 100);
			if(skillRatio > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = skillID + "," + useSkill + "," + skillRatio + "," + cutInShotPlayer.GetSkillRatioMutiplier();
			}
			if(useSkill < skillRatio)
			{
				dribblingSuccess = true;
				shooterUsedSkill = skillID;
			}
		}
		// ドリブルが成功していたら、サイドバックをぶち抜けるチャンスが生まれる
		if(dribblingSuccess)
		{
			// A fired dribble skill adds its intensity to the attacker's speed roll.
			cutInFactor += cutInShotPlayer.GetSkillIntensityByLogicID(skillID); // スキル分アタッカーのスピードを増やす
			GainEXP(cutInShotPlayer);
		}
		
		//サイドバックのチェック
		bool toBeBlocked = false;
		// The side back always rolls Sprint, and its display slot is written even when the ratio
		// is zero.
		skillRatio = backPlayer.GetSkillUseRatioByLogicID(Player.SkillID.Sprint);
		
		useSkill = UnityEngine.Random.Range(0, 100);
		useSkillChecking[(int)UseSkillIndex.SideBackSkillInCutInShotScene] = Player.SkillID.Sprint + "," + cutInFactor + "," + skillRatio + "," + backPlayer.GetSkillRatioMutiplier();

		if(useSkill < skillRatio) //サイドバックが上手くドリブルを阻止したらさらにディフェンスに防御バーが投入
		{
			toBeBlocked = true;
			sideBackSkillInCutInShotScene = Player.SkillID.Sprint;
			GainEXP(backPlayer);
			defenseRandomFactor += backPlayer.GetSkillIntensityByLogicID(Player.SkillID.Sprint);
		}
		
		// 最終バー数を出す
		lastPassBonus += cutInFactor - defenseRandomFactor;
		degreesOfSuccess[3] = lastPassBonus;
		
		// The winner of the speed stage gains experience; energy is spent only by a winner who
		// used no skill in this stage.
		if(cutInFactor > defenseRandomFactor)
		{
			GainEXP(cutInShotPlayer);
			if(!dribblingSuccess)
			{
				ReduceFieldPlayerEnergy(cutInShotPlayer);
			}
			
		}
		else
		{
			GainEXP(backPlayer);
			if(!toBeBlocked)
			{
				ReduceFieldPlayerEnergy(backPlayer);
			}
			
		}
		
		//サイドバックのチェック終了
		FieldPlayer opponentInCut = shooterOpponent.GetComponent<FieldPlayer>();
		
		// ディフェンス（ブロック処理）
		// DEF側
		offenseFactor = 
			(int)(GetParameter(opponentInCut, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_3").floatValue);
		// OFF側
		defenseFactor = (int)(GetParameter(cutInShotPlayer, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_CONTROL_RATIO_2").floatValue) + lastPassBonus;
		
		// cutInFactor now holds the ball carrier's roll and defenseRandomFactor the blocker's.
		cutInFactor = (int)UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster); // ボール保持側
		defenseRandomFactor = (int)UnityEngine.Random.Range(offenseFactor, offenseFactor * randomAdjuster); // シュートコースを塞ぐ側
		
		skillRatio = opponentInCut.GetSkillUseRatioByLogicID(Player.SkillID.DefenseCovering);
		if(!skillSuccess)
		{
			useSkill = UnityEngine.Random.Range(0, 100);
			useSkillChecking[(int)UseSkillIndex.SideBackSkillInCutInShotScene] = Player.SkillID.Sprint + "," + cutInFactor + "," + skillRatio + "," + opponentInCut.GetSkillRatioMutiplier();
			if(useSkill < skillRatio)
			{
				GainEXP(opponentInCut);
				defenseRandomFactor = defenseRandomFactor + opponentInCut.GetSkillIntensityByLogicID(Player.SkillID.DefenseCovering);
				lastPassBonus = cutInFactor - defenseRandomFactor;
				
				shooterOpponentSkill = Player.SkillID.DefenseCovering;
				return false;
			}
		}
		
		// どちらのパワーが高かったか
		if(cutInFactor < defenseRandomFactor)
		{
			lastPassBonus = cutInFactor - defenseRandomFactor;
			return false;
		}
		
		// Slot 4 records the winning margin, and vsKeeper then reads lastPassBonus.
		lastPassBonus = cutInFactor - defenseRandomFactor;
		degreesOfSuccess[4] = lastPassBonus;
		return true;
	}
	#endregion
	
	#region L to L SideBackAttack Scene
	/// <summary>
	/// Left side-back attack; sets reverseFlag to false.
	/// </summary>
	public void LtoL_SideBackAttack()
	{
		SideToSide_SideBackAttack(Side.Left);
	}
	
	/// <summary>
	/// Right side-back attack; sets reverseFlag to true.
	/// </summary>
	public void RtoR_SideBackAttack()
	{
		SideToSide_SideBackAttack(Side.Right);
	}
	
	/// <summary>
	/// Side-back overlap. The side back races a forward, a centre half threads a pass, and the side
	/// back's run off the ball builds the margin; then the shot check and the keeper follow. None
	/// of the build-up steps can end the move; they only change the margin.
	/// </summary>
	private void SideToSide_SideBackAttack(Side side)
	{
		if(side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}
		
		// With a four-man back line, the side back is taken by fixed index instead of by
		// selection.
		var a = team.roleIndex[13].Length;
		if(side == Side.Left)
		{
			if(a == 4)
			{
				initiator = team.fieldPlayers[2];
			}
			else
			{
				SelectItitiator(10, 4); //サイドバック
			}
			
			// Select Player
			SelectInitiatorOpponent(5, 4, Player.SkillID.NULL);
			SelectLastPasser(2, 8);
			SelectLastPasserOpponent(9, 9);
			
			// Select Shooter
			SelectShooter(4, 8, false, false); // ポジションが変わるから数値が変わる
			SelectShooterOpponentInSideBackAttackSecene(Side.Right);
		}
		else
		{
			if(a == 4)
			{
				initiator = team.fieldPlayers[3];
			}
			else
			{
				SelectItitiator(11, 4); //サイドバック
			}
			
			// Select Player
			SelectInitiatorOpponent(4, 4, Player.SkillID.NULL);
			SelectLastPasser(2, 8);
			SelectLastPasserOpponent(9, 9);
			
			// Select Shooter
			SelectShooter(5, 8, false, false); // ポジションが変わるから数値が変わる 
			SelectShooterOpponentInSideBackAttackSecene(Side.Left);
		}
		
		// Order matters: each of these three reads the lastPassBonus left by the one before.
		SideBackVsForward();
		CenterHalfPass();
		SideBackOffTheBall();
		
		didSuccess = CanShoot(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.CutInShot , Player.SkillID.SuperClear, false);
		
		if(!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		else
		{
			didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.PunchingSave); // キーパー（CPU）
			if(didSuccess)
			{
				Goal();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning("Goaled");
				return;
			}
			else
			{
				LevelOfSuccess = Result.ShotSaved;
				return;
			}
		}
	}
	
	
	/// <summary>
	/// Speed race between the side back (initiator) and initiatorOpponent. It replaces
	/// lastPassBonus with the rolled difference and adds Sprint's intensity when the side back's
	/// Sprint fires; that also sets initiaterUsedSkill for SideBackOffTheBall.
	/// </summary>
	private void SideBackVsForward()
	{
		FieldPlayer sideBack = initiator.GetComponent<FieldPlayer>();
		FieldPlayer forward = initiatorOpponent.GetComponent<FieldPlayer>();
		
		// サイドバックvsフォワード
		int sideBackFactor = (int)(GetParameter(sideBack, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_INITIAL_SPEED_RATIO").floatValue);
		int forwardFactor = (int)(GetParameter(forward, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FW_INITIAL_SPEED_RATIO").floatValue);
		Debug.Log ("Offense Param = " + sideBackFactor);
		Debug.Log ("Defense Param = " + forwardFactor);
		int sideBackFactorRandom = (int)UnityEngine.Random.Range(sideBackFactor, sideBackFactor * randomAdjuster);
		int forwardFactorRandom = (int)UnityEngine.Random.Range(forwardFactor, forwardFactor * randomAdjuster);
		if(sideBackFactorRandom > forwardFactorRandom) // サイドバックの方が速い
		{
			GainEXP(sideBack);
			ReduceFieldPlayerEnergy(sideBack);//サイドバックエネルギーをへらす
		}
		else // センターフォワードの方が速い
		{
			ReduceFieldPlayerEnergy(forward);//センターフォワードのエネルギーを減らす
			GainEXP(forward);
		}
		
		// Replaces rather than adds, so the margin starts fresh in this scene.
		lastPassBonus = sideBackFactorRandom - forwardFactorRandom; // バー数計算
		// サイドバックがスプリントを使ったか
		int skillRatio = 0;
		int useSkill = 0;
		
		skillRatio = sideBack.GetSkillUseRatioByLogicID(Player.SkillID.Sprint);
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(useSkill < skillRatio)
		{
			initiaterUsedSkill = Player.SkillID.Sprint;
			lastPassBonus += sideBack.GetSkillIntensityByLogicID(Player.SkillID.Sprint);
			GainEXP(sideBack);
		}
		degreesOfSuccess[1] = lastPassBonus;
	}
	
	/// <summary>
	/// The centre half's control plus the incoming margin meets the opposing centre half's defence.
	/// The margin is then replaced by the rolled difference, so the earlier margin only shifts this
	/// roll.
	/// </summary>
	public void CenterHalfPass()
	{
		FieldPlayer opponentCH = lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer myCH = lastPasser.GetComponent<FieldPlayer>();
		
		// CH同士の対決
		// CHパスカットの勝率判定は個人で判定
		// DFセンターハーフの防御力
		float defenseFactorForCutBass = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DH_DEFENSE_RATIO_IN_SIDE_ATTACK").floatValue;  
		// CHのコントロール
		float priceFactorForCutBass = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CH_CONTROL_RATIO_IN_SIDE_ATTACK").floatValue;

	
		int defenseFactor = (int)(GetParameter(opponentCH, 9) * defenseFactorForCutBass); // Defense
		int cutPassFactor = (int)(GetParameter(myCH, 8) * priceFactorForCutBass) + lastPassBonus; // Control
		Debug.Log("Center Half Param = " + cutPassFactor);
		Debug.Log("Opponent Param = " + defenseFactor);
		int cutPassFactorRandom = (int)UnityEngine.Random.Range(cutPassFactor, cutPassFactor * randomAdjuster);
		int defenseFactorRandom = (int)UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster);
		if(cutPassFactorRandom > defenseFactorRandom)
		{
			GainEXP(myCH);
			ReduceFieldPlayerEnergy(myCH);
		}
		else
		{
			ReduceFieldPlayerEnergy(opponentCH);
			GainEXP(opponentCH);
		}
		
		lastPassBonus = cutPassFactorRandom - defenseFactorRandom;
		degreesOfSuccess[2] = lastPassBonus;
	}
	
	/// <summary>
	/// Adds the side back's run off the ball to the margin. A second Sprint is automatic when the
	/// first one fired; otherwise Sprint is rolled, or Overlap when Sprint's ratio is zero. Then
	/// weighted assist and a random speed term are added.
	/// </summary>
	public void SideBackOffTheBall()
	{
		// オフザボールでのサイドバックのスキルを判定
		FieldPlayer sideBack = this.initiator.GetComponent<FieldPlayer>();
		
		int factor = GetParameter(sideBack, 4); // Speed
		int factorForAssist = GetParameter(sideBack, 7); //Assist
		if(this.initiaterUsedSkill == Player.SkillID.Sprint)
		{
			// Roll and ratio are written as 100 because the repeat Sprint needs no roll.
			useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = Player.SkillID.Sprint + ", 100, 100," + sideBack.GetSkillRatioMutiplier();
			sideBackSecondSprint = Player.SkillID.Sprint;
			lastPassBonus = lastPassBonus + sideBack.GetSkillIntensityByLogicID(Player.SkillID.Sprint);
		}
		else
		{
			int skillRatio = sideBack.GetSkillUseRatioByLogicID(Player.SkillID.Sprint);
			
			int useSkill = UnityEngine.Random.Range(0, 100);
			useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = Player.SkillID.Sprint + "," + useSkill + ", " + skillRatio + "," + sideBack.GetSkillRatioMutiplier();
			if(skillRatio == 0) // スプリントを持っていない場合はオーバーラップを判定
			{
				skillRatio = sideBack.GetSkillUseRatioByLogicID(Player.SkillID.Overlap);
				useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = Player.SkillID.Overlap + "," + useSkill + ", " + skillRatio + "," + sideBack.GetSkillRatioMutiplier();
				if(useSkill < skillRatio)
				{
					sideBackSecondSprint = Player.SkillID.Overlap;
					lastPassBonus = lastPassBonus + sideBack.GetSkillIntensityByLogicID(Player.SkillID.Overlap);
					GainEXP(sideBack);
				}
			}
			else if(useSkill < skillRatio)
			{
				sideBackSecondSprint = Player.SkillID.Sprint;
				lastPassBonus = lastPassBonus + sideBack.GetSkillIntensityByLogicID(Player.SkillID.Sprint);
				GainEXP(sideBack);
			}
		}
		
		factor = (int)(factor * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_SPEED_RATIO").floatValue);
		// Integer Random.Range excludes its upper bound: a speed term of 40 with randomAdjuster at
		// 1.5 gives 40 to 59.
		lastPassBonus = lastPassBonus + (int)(factorForAssist * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_ASSIST_RATIO").floatValue) +  UnityEngine.Random.Range(factor ,(int)(factor * randomAdjuster));
		degreesOfSuccess[3] = lastPassBonus;
	}
	
	/// <summary>
	/// Picks, by fixed index, the opposing defender who meets the shot and up to three cut-scene
	/// defenders, according to back-line size and side. A size other than 2 to 4 leaves all four
	/// fields unchanged.
	/// </summary>
	void SelectShooterOpponentInSideBackAttackSecene(Side side)
	{
		Team opposingTeam;
		GameObject defenderInstance;
		int i, j;
		i = 0; 
		j = 0;
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		defenderInstance = opposingTeam.fieldPlayers[0];
		int[] a = opposingTeam.roleIndex[13] ;
		
		int defendersInColumn = a.Length;
		if(side == Side.Left)
		{
			if(defendersInColumn == 2)//2-x
			{
				//左サイド。A-Bの隊形なら右サイドの選手が出てくるので。
				shooterOpponent = opposingTeam.fieldPlayers[1];
				defenderAinCutScene = opposingTeam.fieldPlayers[0];
			}
			else if(defendersInColumn == 3)//3-x
			{
				shooterOpponent = opposingTeam.fieldPlayers[2];
				defenderAinCutScene = opposingTeam.fieldPlayers[0];
				defenderBinCutScene = opposingTeam.fieldPlayers[1];
			}
			else if(defendersInColumn == 4)//4-x
			{
				shooterOpponent = opposingTeam.fieldPlayers[1];
				defenderAinCutScene = opposingTeam.fieldPlayers[2];
				defenderBinCutScene = opposingTeam.fieldPlayers[0];
				defenderCinCutScene = opposingTeam.fieldPlayers[3];
			}
		}
		else if(side== Side.Right)
		{
			if(defendersInColumn == 2)//2-x
			{
				//右サイド。A-Bの隊形なら左サイドの選手が出てくるので。
				shooterOpponent = opposingTeam.fieldPlayers[0];
				defenderAinCutScene = opposingTeam.fieldPlayers[1];
			}
			else if(defendersInColumn == 3)//3-x
			{
				//右サイド アタック。
				shooterOpponent = opposingTeam.fieldPlayers[0];
				defenderAinCutScene = opposingTeam.fieldPlayers[2];
				defenderBinCutScene = opposingTeam.fieldPlayers[1];
			}
			else if(defendersInColumn == 4)//4-x
			{
				shooterOpponent = opposingTeam.fieldPlayers[0];
				defenderAinCutScene = opposingTeam.fieldPlayers[3];
				defenderBinCutScene = opposingTeam.fieldPlayers[1];
				defenderCinCutScene = opposingTeam.fieldPlayers[2];
			}
		}
	}
	#endregion
	
	#region Shared Method - Multi Usage Skills
	/// <summary>
	/// Ranks role group 20 by weighted agility, speed and control plus the DribbleMaster ratio (or
	/// Dribbling's when DribbleMaster's is 0). Each score is rolled up to playerSelectRandomFactor
	/// times, and the best player is written into shooter.
	/// </summary>
	private void SelectDribbler()
	{
		GameObject checker;
		int best = 0, param = 0, ratio = 0;
		
		Debug.Log ("Select Dribbler");
		foreach(int i in team.roleIndex[20])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.DribbleMaster);
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling);
			}
			if(ratio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Dribbling));
				param = param + ratio;
			}
			Debug.Log (checker + "'s Parameter = " + param);
			
			// A field that already holds a player keeps it when no rolled score beats 0, because
			// the field is not cleared on entry.
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > best)
			{
				best = param;
				shooter = checker;
			}
			else if(shooter == null)
			{
				shooter = checker;
			}
		} // Roll Play's End
	}
	
	/// <summary>
	/// Ranks the flank's players (role group 0 or 1) by the dribble base score plus the
	/// CutInDribble and DribbleMaster ratios and 60 percent of Dribbling's, and writes the winner
	/// into shooter. A Dribbling ratio of 30 adds 18.
	/// </summary>
	private void SelectCutInDribbler(Side leftOrRight)
	{
		GameObject checker;
		int bestRandomFactor = 0, param = 0, ratio = 0, baseParam = 0;
		
		// サイドの選手を確認して、CutInDribbleを持っているかを確認する
		int roleID = 0;
		if(leftOrRight == Side.Left)
		{
			roleID = 0;
		}
		else if(leftOrRight == Side.Right)
		{
			roleID = 1;
		}
		
		Debug.Log ("Select Dribbler");
		foreach(int i in team.roleIndex[roleID])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			baseParam =
				(int)(GetParameter(playerParam, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.CutInDribble);
			int subSkillRatio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling);
			int masterSkillRatio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.DribbleMaster);
			if(ratio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.CutInDribble));
			}
			else if(subSkillRatio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Dribbling));
			}
			else if(masterSkillRatio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.DribbleMaster));
			}
			param = baseParam + ratio + (int)(subSkillRatio * 0.6f) + masterSkillRatio;
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				shooter = checker;
			}
			else if(shooter == null)
			{
				shooter = checker;
			}
		} // Roll Play's End
	}
	
	/// <summary>
	/// Writes the best crosser of the given group into lastPasser, skipping the current shooter.
	/// The first positive ratio among PinpointCross, Craque, TechnicalKick, Maestro and Wizard is
	/// added to the score.
	/// </summary>
	private void SelectCornerKicker(int roleID)
	{
		GameObject checker;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		
		Debug.Log ("Select Corner Kicker");
		foreach(int i in team.roleIndex[roleID])
		{
			checker = team.fieldPlayers[i];
			if(checker == shooter)
			{
				continue;
			}
			
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_CONTROL_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_KICK_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 7) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_ASSIST_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.PinpointCross);
			
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Craque);
			}
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.TechnicalKick);
			}
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
			}
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Wizard);
			}
			if(ratio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.PinpointCross));
				param = param + ratio;
			}
			
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				lastPasser = checker;
			}
			else if(lastPasser == null)
			{
				lastPasser = checker;
			}
		} // Role Play's End
	}
	
	/// <summary>
	/// Best free-kick taker of role group 20 by weighted control, kick and toughness, plus the
	/// SpinlessShot ratio or Maestro's when that is 0; the winner goes into shooter.
	/// </summary>
	private void SelectFreeKicker()
	{
		GameObject checker;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		
		Debug.Log ("Select Free Kicker");
		foreach(int i in team.roleIndex[20])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_CONTROL_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_KICK_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.SpinlessShot);
			
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
			}
			if(ratio > 0)
			{
				param = param + ratio;
			}
			
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				shooter = checker;
			}
			else if(shooter == null)
			{
				shooter = checker;
			}
		} // Roll Play's End
	}
	
	/// <summary>
	/// Two passes over role group 20. The short-range formula, with TechnicalKick, Maestro or
	/// Wizard, picks shooter; then the direct free-kick formula picks secondFreeKicker, skipping
	/// the shooter when scores are compared.
	/// </summary>
	private void SelectTwoFreeKickers()
	{
		GameObject checker;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		
		// フリーキッカーを選択
		Debug.Log ("Select Short Range Free Kicker");
		foreach(int i in team.roleIndex[20])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_SELECT_CONTROL_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_SELECT_KICK_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_SELECT_TOUGHNESS_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.TechnicalKick);
			
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
			}
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Wizard);
			}
			if(ratio > 0)
			{
				param = param + ratio;
			}
			
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				shooter = checker;
			}
			else if(shooter == null)
			{
				shooter = checker;
			}
		} // Roll Play's End
		
		// 二番目のキッカーを選択
		bestRandomFactor = 0; param = 0;
		foreach(int i in team.roleIndex[20])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_CONTROL_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_KICK_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.SpinlessShot);
			
			if(ratio == 0)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
			}
			if(ratio > 0)
			{
				param = param + ratio;
			}
			
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor && shooter != checker)
			{
				bestRandomFactor = param;
				secondFreeKicker = checker;
			}
			else if(secondFreeKicker == null)
			{
				secondFreeKicker = checker;
			}
		} // Roll Play's End
	}
	
	/// <summary>
	/// Best player of role group 20 by weighted control, agility and toughness plus the Wizard
	/// ratio, written into both shooter and shooter_PK.
	/// </summary>
	private void SelectPenaltyKicker()
	{
		GameObject checker;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		
		Debug.Log ("Select Penalty Kicker");
		foreach(int i in team.roleIndex[20])
		{
			checker = team.fieldPlayers[i];
			playerParam = checker.GetComponent<FieldPlayer>();
			param =
				(int)(GetParameter(playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_SELECT_CONTROL_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_SELECT_AGILITY_FACTOR").floatValue) + 
				(int)(GetParameter(playerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_SELECT_TOUGHNESS_FACTOR").floatValue);
			
			ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Wizard);
			if(ratio > 0)
			{
				Debug.Log (checker + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Maestro));
				param = param + ratio;
			}
			
			Debug.Log (checker + "'s Parameter = " + param);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				shooter = checker;
				shooter_PK = checker;
			}
			else if(shooter == null)
			{
				shooter = checker;
				shooter_PK = checker;
			}
		} // Roll Play's End
	}
	
	/// <summary>
	/// Writes the player of role group 6 with the highest randomized toughness into lastPasser.
	/// </summary>
	private void SelectPostPlayer()
	{
		GameObject player;
		int bestRandomFactor = 0, param = 0;
		
		foreach(int i in team.roleIndex[6])
		{
			player = team.fieldPlayers[i];
			playerParam = player.GetComponent<FieldPlayer>();
			param = GetParameter(playerParam, 5);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				lastPasser = player;
			}
			else if(lastPasser == null)
			{
				lastPasser = player;
			}
		} // Role Play's End
	}
	
	/// <summary>
	/// Takes the first two opposing field players by index and swaps which one becomes
	/// lastPasserOpponent according to side; no stats are read.
	/// </summary>
	private void SelectPostPlayerOpponents(Side side)
	{
		Team opposingTeam;
		int bestRandomFactor = 0, param = 0;
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		if(side == Side.Left)
		{
			lastPasserOpponent = opposingTeam.fieldPlayers[0];
			anotherPostPlayerOpponent = opposingTeam.fieldPlayers[1];
		}
		else
		{
			lastPasserOpponent = opposingTeam.fieldPlayers[1];
			anotherPostPlayerOpponent = opposingTeam.fieldPlayers[0];
		}
	}
	
	/// <summary>
	/// Shared selector pattern. For each index in the role group it skips players holding the other
	/// attacking roles, scores the given stat, randomizes it between the score and the score times
	/// playerSelectRandomFactor, and keeps the highest. An empty result retries with role group 20,
	/// and an empty group 20 throws.
	/// </summary>
	private void SelectItitiator(int roleID, int paramID)
	{
		GameObject player;
		int bestRandomFactor = 0, param = 0;
		
		Debug.Log ("SelectItitiator");
		
		foreach(int i in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[i];
			// The exclusions compare with whatever lastPasser and shooter hold right now, so the
			// order of Select calls in a scene decides which players are kept apart.
			if(player != lastPasser && player != shooter)
			{
				playerParam = player.GetComponent<FieldPlayer>();
				param = GetParameter(playerParam, paramID);
				
				Debug.Log (player + "'s Parameter = " + param);
				
				param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
				
				// best starts at 0, so a score must be positive to win; the null branch keeps the
				// first candidate only when the field was empty on entry.
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					initiator = player;
				}
				else if(initiator == null)
				{
					initiator = player;
				}
			}
		} // Roll Play's End
		
		// The field is not cleared on entry, so this fallback runs only when it was null before
		// and no candidate qualified.
		if(initiator == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectItitiator(20, paramID);
			}
		}
		Debug.Log ("Initiator = " + initiator);
	}
	
	/// <summary>
	/// Same pattern as SelectItitiator, excluding shooter and initiator and writing lastPasser.
	/// </summary>
	private void SelectLastPasser(int roleID, int paramID)
	{
		GameObject player;
		int bestRandomFactor = 0, param = 0;
		
		Debug.Log ("SelectLastPasser");
		foreach(int i in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[i];
			if(player != shooter && player != initiator)
			{
				playerParam = player.GetComponent<FieldPlayer>();
				param = GetParameter(playerParam, paramID);
				
				param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
				Debug.Log (player + "'s Parameter = " + param);
				
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					lastPasser = player;
				}
				else if(lastPasser == null)
				{
					lastPasser = player;
				}
			}
		} // Role Play's End
		
		if(lastPasser == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectLastPasser(20, paramID);
			}
		}
		Debug.Log ("Last Passer = " + lastPasser);
	}
	
	/// <summary>
	/// Picks the shooter from a role group. It can then let overlapping defenders (group 13 with
	/// Overlap) and MayaHead holders (group 20) challenge the best score with their stat plus skill
	/// ratio, rolled with OVERLAP_RANDOM_SELECT_FACTOR. Each challenger must first pass its skill
	/// roll.
	/// </summary>
	private void SelectShooter(int roleID, int paramID, bool overlap, bool mayaHead)
	{
		GameObject player;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		// -1 marks that no candidate was seen in the overlap passes.
		overlappedSkillRatio = -1;
		mayaOverlappedSkillRatio = -1;
		
		Debug.Log ("SelectShooter");
		foreach(int i in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[i];
			playerParam = player.GetComponent<FieldPlayer>();
			param = GetParameter(playerParam, paramID);
			
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			Debug.Log (player + "'s Parameter = " + param);
			
			// The score is computed and logged for every player, but excluded players never
			// compete.
			if(player != initiator && player != lastPasser) // 始動選手・ラストパサーは除外
			{
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					shooter = player;
				}
				else if(shooter == null)
				{
					shooter = player;
				}
			}
		} // Roll Play's End
		
		// only Defender
		if(overlap)
		{
			foreach(int i in team.roleIndex[13])
			{
				int useSkill = 0;
				player = team.fieldPlayers[i];
				playerParam = player.GetComponent<FieldPlayer>();
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Overlap);
				if(ratio > 0)
				{
					useSkill = UnityEngine.Random.Range(0, 100);
					overlappedSkillRatio = ratio;
					// In patterns 0 and 1, a defender without SuperHeader gets a roll of 100,
					// which can never succeed, so only heading defenders overlap there.
					if(FinishPatternID == 0 || FinishPatternID == 1)
					{
						if(playerParam.GetSkillUseRatioByLogicID(Player.SkillID.SuperHeader) == 0)
						{
							useSkill = 100;
						}
					}
					
					if(useSkill < ratio)
					{
						// The ratio is added to the stat: an Overlap ratio of 25 and a stat of 60
						// give 85 before the roll.
						param = GetParameter(playerParam, paramID) + ratio;
						param = (int) UnityEngine.Random.Range(param, param * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("OVERLAP_RANDOM_SELECT_FACTOR").floatValue);
						Debug.LogWarning("Defender Overlapped!!");
						Debug.Log (player + "'s Parameter = " + param);
						if(player != initiator && player != lastPasser) // 始動選手・ラストパサーは除外
						{
							if(param > bestRandomFactor)
							{
								bestRandomFactor = param;
								shooter = player;
								defenderOverlapped = true;
							}
							else if(shooter == null)
							{
								shooter = player;
								defenderOverlapped = true;
							}
						}
					}
				}
			}
		}
		
		if(mayaHead)
		{
			foreach(int i in team.roleIndex[20])
			{
				int useSkill = 0;
				player = team.fieldPlayers[i];
				playerParam = player.GetComponent<FieldPlayer>();
				ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.MayaHead);
				if(ratio > 0)
				{
					useSkill = UnityEngine.Random.Range(0, 100);
					mayaOverlappedSkillRatio = ratio;
					
					if(useSkill < ratio)
					{
						param = GetParameter(playerParam, paramID) + ratio;
						param = (int) UnityEngine.Random.Range(param, param * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("OVERLAP_RANDOM_SELECT_FACTOR").floatValue);
						Debug.LogWarning("Maya Yoshida Overlapped!!");
						Debug.Log (player + "'s Parameter = " + param);
						if(player != initiator && player != lastPasser) // 始動選手・ラストパサーは除外
						{
							if(param > bestRandomFactor)
							{
								bestRandomFactor = param;
								shooter = player;
								mayaYoshidaOverlapped = true;
								// A MayaHead winner replaces an overlapping defender, so
								// defenderOverlapped is cleared.
								defenderOverlapped = false;
							}
							else if(shooter == null)
							{
								shooter = player;
								mayaYoshidaOverlapped = true;
								defenderOverlapped = false;
							}
						}
					}
				}
			}
		}
		
		// Same fallback as the other selectors, keeping the overlap options on the retry.
		if(shooter == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectShooter(20, paramID, overlap, mayaHead);
			}
		}
		Debug.Log ("Shooter = " + shooter);
	}
	
	/// <summary>
	/// Picks from the other team. When a skill is given, its ratio is added to the stat before the
	/// roll; for Chasing or Intercept, BallHunter's ratio replaces it when at least as high.
	/// </summary>
	private void SelectInitiatorOpponent(int roleID, int paramID, Player.SkillID skillID)
	{
		Team opposingTeam;
		GameObject opponent;
		int bestRandomFactor = 0, param = 0, ratio = 0;
		
		Debug.Log ("SelectInitiatorOpponent");
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int i in opposingTeam.roleIndex[roleID])
		{
			opponent = opposingTeam.fieldPlayers[i];
			playerParam = opponent.GetComponent<FieldPlayer>();
			param = GetParameter(playerParam, paramID);
			
			if(skillID != Player.SkillID.NULL)
			{
				ratio = playerParam.GetSkillUseRatioByLogicID(skillID);
				if(skillID == Player.SkillID.Chasing && playerParam.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= ratio)
				{
					// skillID is a parameter reassigned inside the loop, so once BallHunter
					// replaces it, later candidates are scored by BallHunter alone.
					skillID = Player.SkillID.BallHunter;
					ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
				}
				if(skillID == Player.SkillID.Intercept && playerParam.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= ratio)
				{
					skillID = Player.SkillID.BallHunter;
					ratio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
				}
				if(ratio > 0)
				{
					param = param + ratio;
				}
			}
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			Debug.Log (opponent + "'s Parameter = " + param);
			
			if(param > bestRandomFactor)
			{
				bestRandomFactor = param;
				initiatorOpponent = opponent;
			}
			else if(initiatorOpponent == null)
			{
				initiatorOpponent = opponent;
			}
		} // Roll Play's End
		
		if(initiatorOpponent == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectInitiatorOpponent(20, paramID, Player.SkillID.NULL);
			}
		}
		Debug.Log ("Initiator Opponent = " + initiatorOpponent);
	}
	
	/// <summary>
	/// Same pattern on the opposing team, excluding initiatorOpponent.
	/// </summary>
	private void SelectLastPasserOpponent(int roleID, int paramID)
	{
		Team opposingTeam;
		GameObject opponent;
		int bestRandomFactor = 0, param = 0;
		
		Debug.Log ("SelectLastPasserOpponent");
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int i in opposingTeam.roleIndex[roleID])
		{
			opponent = opposingTeam.fieldPlayers[i];
			playerParam = opponent.GetComponent<FieldPlayer>();
			param = GetParameter(playerParam, paramID);
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			Debug.Log (opponent + "'s Parameter = " + param);
			
			if(opponent != initiatorOpponent)
			{
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					lastPasserOpponent = opponent;
				}
				else if(lastPasserOpponent == null)
				{
					lastPasserOpponent = opponent;
				}
			}
		} // Roll Play's End
		
		if(lastPasserOpponent == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectLastPasserOpponent(20, paramID);
			}
		}
		Debug.Log ("Last Passer Opponent = " + lastPasserOpponent);
	}
	
	/// <summary>
	/// Excludes initiatorOpponent, lastPasserOpponent and anotherPostPlayerOpponent. The last is
	/// set only by the post-play scene and keeps its value, so that player stays excluded in later
	/// scenes too.
	/// </summary>
	private void SelectShooterOpponent(int roleID, int paramID)
	{
		Team opposingTeam;
		GameObject opponent;
		int bestRandomFactor = 0, param = 0;
		
		Debug.Log ("SelectShooterOpponent");
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int i in opposingTeam.roleIndex[roleID])
		{
			opponent = opposingTeam.fieldPlayers[i];
			playerParam = opponent.GetComponent<FieldPlayer>();
			param = GetParameter(playerParam, paramID);
			param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			Debug.Log (opponent + "'s Parameter = " + param);
			
			if(opponent != initiatorOpponent && opponent != lastPasserOpponent && opponent != anotherPostPlayerOpponent)
			{
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					shooterOpponent = opponent;
				}
				else if(shooterOpponent == null)
				{
					shooterOpponent = opponent;
				}
			}
		} // Roll Play's End
		
		if(shooterOpponent == null)
		{
			if(roleID == 20)
			{
				throw new System.Exception("おかしい！");
			}
			else
			{
				SelectShooterOpponent(20, paramID);
			}
		}
		
		Debug.Log ("Shooter Opponent = " + shooterOpponent);
	}
	
	/// <summary>
	/// No random draw: the first player in fieldPlayers order who is neither initiatorOpponent nor
	/// lastPasserOpponent is returned, or null.
	/// </summary>
	public GameObject SelectRamdomOpponent(Team team)
	{
		foreach(GameObject gameObject in team.fieldPlayers)
		{
			if(gameObject != initiatorOpponent && gameObject != lastPasserOpponent)
			{
				return gameObject;
			}
		}
		return null;
	}
	#endregion

	#region Shared Method - For Common Phases
	/// <summary>
	/// Start of the move. First the defender may use opponentSkillID, with BallHunter able to
	/// replace Chasing or Intercept. Unless the move was already intercepted, the initiator's stat
	/// contest then adds its margin to lastPassBonus. Finally initiatorSkillID or its fallback may
	/// add intensity. Returns false only when opponentSkillID is Intercept, no interception has
	/// happened yet and the roll succeeds.
	/// </summary>
	private bool InitiateAttack(int paramID, Player.SkillID initiatorSkillID, Player.SkillID opponentSkillID) // start in Last Line
	{
		float initiateRatio;
		Player.SkillID anotherSkill;

		Player.SkillID chosenSkill = Player.SkillID.Chasing;
		Player.SkillID chosenInterceptSkill = Player.SkillID.Intercept;
		int skillRatio = 0;
		
		FieldPlayer defenderVSInitiater = initiatorOpponent.GetComponent<FieldPlayer>();
		FieldPlayer myInitiator = initiator.GetComponent<FieldPlayer>();
		
		// With NULL the ratio stays 0, so no defender skill can fire.
		if(opponentSkillID != Player.SkillID.NULL)
		{
			skillRatio = defenderVSInitiater.GetSkillUseRatioByLogicID(opponentSkillID);
			if(opponentSkillID == Player.SkillID.Chasing && defenderVSInitiater.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= skillRatio)
			{
				chosenSkill = Player.SkillID.BallHunter;
				skillRatio = defenderVSInitiater.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
			}
			if(opponentSkillID == Player.SkillID.Intercept && defenderVSInitiater.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= skillRatio)
			{
				chosenInterceptSkill = Player.SkillID.BallHunter;
				skillRatio = defenderVSInitiater.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
			}
		}
		// Chasing or Intercept Jugement
		int useSkill = UnityEngine.Random.Range(0, 100);
		if(useSkill < skillRatio) // Chsing Success
		{
			Debug.Log (defenderVSInitiater.GetSkillNameByLogicID(opponentSkillID));
			if(opponentSkillID == Player.SkillID.Chasing)
			{
				initiaterOpponentSkill = chosenSkill;
				useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = initiaterOpponentSkill + "," + useSkill + "," + skillRatio + "," + defenderVSInitiater.GetSkillRatioMutiplier();
				
				GainEXP(defenderVSInitiater);
				
				// 吸収された選手は大きくスタミナを消耗する
				ChasedAndTired(skillRatio, myInitiator);
				// Chasing subtracts the ratio itself rather than an intensity, so a ratio of 30
				// costs 30.
				lastPassBonus -= skillRatio;
			}
			else
			{
				// After an interception, an Intercept roll has no effect, which keeps the replayed
				// move from being intercepted again.
				if(opponentSkillID == Player.SkillID.Intercept && !isIntercepted)
				{
					initiaterOpponentSkill = chosenInterceptSkill;
					interceptor = initiatorOpponent;
					useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = initiaterOpponentSkill + "," + useSkill + "," + skillRatio + "," + defenderVSInitiater.GetSkillRatioMutiplier();
					return false; // 始点でインターセプトが起きた
				}
				else if(opponentSkillID != Player.SkillID.Intercept)
				{
					// Any other defender skill also subtracts its ratio.
					initiaterOpponentSkill = opponentSkillID;
					
					GainEXP(defenderVSInitiater);
					lastPassBonus -= skillRatio;
				}
			}
		}
		else
		{
			if(opponentSkillID == Player.SkillID.Chasing && Player.GetSkillUseRatioByLogicID(chosenSkill, defenderVSInitiater.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = chosenSkill + "," + useSkill + "," + skillRatio + "," + defenderVSInitiater.GetSkillRatioMutiplier();
			}
			if(opponentSkillID == Player.SkillID.Intercept && !isIntercepted && Player.GetSkillUseRatioByLogicID(chosenInterceptSkill, defenderVSInitiater.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = chosenInterceptSkill + "," + useSkill + "," + skillRatio + "," + defenderVSInitiater.GetSkillRatioMutiplier();
			}
		}// Chasing or Intercept Jugement
		
		// A replayed move skips the stat contest and adds the initiator's Intercept intensity
		// instead.
		if(isIntercepted)
		{
			//インターセプトが起きているので始点選手の判定はいらない
			lastPassBonus = lastPassBonus + myInitiator.GetSkillIntensityByLogicID(Player.SkillID.Intercept);
			degreesOfSuccess[1] = lastPassBonus;
			return true;
		}
		
		int initiatorFactor;    // オフェンス
		int initiatorOpponentFactor; // ディフェンス
		// Patterns 4 and 5 add a toughness duel between the shooter and initiatorOpponent, helped
		// by PostPlay or TargetMan, and switch the initiation weight.
		if(FinishPatternID == 4 || FinishPatternID == 5)
		{
			FieldPlayer forward = shooter.GetComponent<FieldPlayer>();
			FieldPlayer defender = initiatorOpponent.GetComponent<FieldPlayer>();
			
			int factorForPostPlay = GetParameter(forward, 5) - GetParameter(defender, 5);
			// The duel is rolled upward by up to the forward's toughness: toughness 50 against 40
			// gives 10 to 59.
			factorForPostPlay = UnityEngine.Random.Range(factorForPostPlay, factorForPostPlay + GetParameter(forward, 5));
			
			if(factorForPostPlay > 0)
			{
				GainEXP(forward);
			}
			else
			{
				GainEXP(defender);
			}
			
			skillRatio = 0;
			skillRatio = forward.GetSkillUseRatioByLogicID(Player.SkillID.PostPlay);
			int skillRatioTM = forward.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
			Player.SkillID usedTargetManSkill;
			if(skillRatio > skillRatioTM)
			{
				usedTargetManSkill = Player.SkillID.PostPlay;
			}
			else
			{
				usedTargetManSkill = Player.SkillID.TargetMan;
				skillRatio = skillRatioTM;
			}
			if(Player.GetSkillUseRatioByLogicID(usedTargetManSkill, forward.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterThirdSkill] = usedTargetManSkill + "," + useSkill + "," + skillRatio + "," + forward.GetSkillRatioMutiplier();
			}
			if(skillRatio > 0)
			{
				useSkill = UnityEngine.Random.Range(0, 100);
				if(useSkill < skillRatio)
				{
					GainEXP(forward);
					factorForPostPlay += forward.GetSkillIntensityByLogicID(usedTargetManSkill);
					shooterThirdSkill = usedTargetManSkill;
				}
			}
			degreesOfSuccess[0] = factorForPostPlay;
			lastPassBonus = lastPassBonus + factorForPostPlay;
			
			initiateRatio = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("TRIPLE_ATTACK_INITIATION_FACTOR").floatValue;
		}
		else
		{
			initiateRatio = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ATTACK_INITIATION_BASE_FACTOR").floatValue;
		}
		
		initiatorOpponentFactor = GetParameter(defenderVSInitiater, 9);
		initiatorFactor = (int)(GetParameter(myInitiator, paramID) * initiateRatio);
		Debug.Log ("Offense Param = " + initiatorFactor);
		Debug.Log ("Defense Param = " + initiatorOpponentFactor);
		
		// Outside patterns 4 and 5 the roll is added onto slot 0 rather than replacing it.
		int initiatorFactorRandom = (int)UnityEngine.Random.Range(initiatorFactor, initiatorFactor * randomAdjuster);
		if(FinishPatternID != 4 && FinishPatternID != 5)
		{
			degreesOfSuccess[0] += initiatorFactorRandom;
		}
		int initiatorOpponentFactorRandom = (int)UnityEngine.Random.Range(initiatorOpponentFactor, initiatorOpponentFactor * randomAdjuster);
		if(initiatorFactorRandom > initiatorOpponentFactorRandom)
		{
			GainEXP(myInitiator);
			ReduceFieldPlayerEnergy(myInitiator);
		}
		else
		{
			GainEXP(defenderVSInitiater);
			ReduceFieldPlayerEnergy(defenderVSInitiater);
		}
		
		// The margin accumulates: a bonus of -30 from Chasing plus rolls of 90 against 70 leaves
		// -10.
		lastPassBonus = lastPassBonus + initiatorFactorRandom - initiatorOpponentFactorRandom;
		degreesOfSuccess[1] = lastPassBonus;
		
		skillRatio = 0;
		if(initiatorSkillID != Player.SkillID.NULL)
		{
			skillRatio = myInitiator.GetSkillUseRatioByLogicID(initiatorSkillID);
			useSkill = UnityEngine.Random.Range(0, 100);
			if(Player.GetSkillUseRatioByLogicID(initiatorSkillID, initiator.GetComponent<FieldPlayer>().ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = initiatorSkillID + "," + useSkill + "," + skillRatio + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
			}
			// The first skill that fires ends the method; AnotherInitiatorSkill is tried only
			// after the main skill misses.
			if(useSkill < skillRatio)
			{
				Debug.Log (myInitiator.GetSkillNameByLogicID(initiatorSkillID));
				lastPassBonus = lastPassBonus + myInitiator.GetSkillIntensityByLogicID(initiatorSkillID);
				initiaterUsedSkill = initiatorSkillID;//ここでロジック表示用のスキルIDを保存
				degreesOfSuccess[1] = lastPassBonus;
				
				GainEXP(myInitiator);
				return true;
			}
			
			anotherSkill = AnotherInitiatorSkill(initiatorSkillID, myInitiator);
			if(anotherSkill != Player.SkillID.NULL)
			{
				skillRatio = myInitiator.GetSkillUseRatioByLogicID(anotherSkill);
				useSkill = UnityEngine.Random.Range(0, 100);
				if(Player.GetSkillUseRatioByLogicID(anotherSkill, initiator.GetComponent<FieldPlayer>().ownedSkill) > 0)
				{
					useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = anotherSkill + "," + useSkill + "," + skillRatio + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
				}
				if(useSkill < skillRatio)
				{
					Debug.Log (myInitiator.GetSkillNameByLogicID(anotherSkill));
					GainEXP(myInitiator);
					lastPassBonus = lastPassBonus + myInitiator.GetSkillIntensityByLogicID(anotherSkill);
					initiaterUsedSkill = anotherSkill;
					degreesOfSuccess[1] = lastPassBonus;
					return true;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Passer against lastPasserOpponent. Defender-skill and chasing rolls come first, then the
	/// passer's skill or its fallback. If any passer skill has fired, including one from an earlier
	/// phase, the method returns with the margin raised. Otherwise the rolled stat difference,
	/// minus a fired defender skill's intensity, replaces lastPassBonus. Every path returns true,
	/// and the outcome lives in lastPassBonus.
	/// </summary>
	private bool LastPass(int paramID, int defParamID, Player.SkillID logic_skillID, Player.SkillID opponentSkillID, bool isChasing) // start in Last Line
	{
		FieldPlayer defender = lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer attacker = lastPasser.GetComponent<FieldPlayer>();
		
		float baseDefToToughnessFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
		float baseConAtkFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LAST_PASS_BASE_ATTACK_RATE").floatValue;
		
		int useSkill;
		int skillRatio;
		
		int lastPasserFactor = 0, defenderFactor = 0;
		
		bool ChasingSuccess = false;
		
		bool doesPlayerYaocho = false;
		bool doesOpponentYaocho = false;
		if(team == playerTeam)
		{
			doesPlayerYaocho = isYaocho();
		}
		else
		{
			doesOpponentYaocho = isYaocho();
		}
		
		// for Early Cross Scene
		if(FinishPatternID == 2 || FinishPatternID == 3)
		{
			baseConAtkFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("EARLY_CROSS_ATTACK_RATE").floatValue;
			baseDefToToughnessFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("EARLY_CROSS_DEFENSE_RATE").floatValue;
		}
		
		// for One Two Scene
		if(FinishPatternID == 8 || FinishPatternID == 9)
		{
			baseConAtkFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_TWO_ATTACK_RATE").floatValue;
			baseDefToToughnessFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_TWO_DEFENSE_RATE").floatValue;
		}
		
		// for Through Pass Scene
		if(FinishPatternID == 7)
		{
			baseConAtkFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("THROUGH_PASS_ATTACK_RATE").floatValue;
			baseDefToToughnessFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("THROUGH_PASS_DEFENSE_RATE").floatValue;
		}
		
		if(FinishPatternID == 4 || FinishPatternID == 5) // Triple Attack
		{
			baseConAtkFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;
		}
		// The defender scores Defense plus the weighted defParamID stat; the passer scores the
		// weighted paramID stat plus Assist plus the incoming margin.
		defenderFactor = GetParameter(defender, 9) + (int)(GetParameter(defender, defParamID) * baseDefToToughnessFactor);
		lastPasserFactor = (int)(GetParameter(attacker, paramID) * baseConAtkFactor) + GetParameter(attacker, 7) + lastPassBonus;
		
		Debug.Log ("Last Passer Param = " + lastPasserFactor);
		Debug.Log ("Opponent Param = " + defenderFactor);
		
		degreesOfSuccess[2] = lastPasserFactor;
		
		if(opponentSkillID != Player.SkillID.NULL)
		{
			skillRatio = defender.GetSkillUseRatioByLogicID(opponentSkillID);
			useSkill = UnityEngine.Random.Range(0, 100);
			if(skillRatio > 0)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserOponentSkill] = opponentSkillID + "," + useSkill + "," + skillRatio + "," + defender.GetSkillRatioMutiplier();
			}
			
			if(useSkill < skillRatio)
			{
				lastPasserOponentSkill = opponentSkillID;
			}
		}
		
		Player.SkillID chosenSkill = Player.SkillID.Chasing;
		// Chasing Jugement
		if(isChasing == true && lastPasserOponentSkill == Player.SkillID.NULL)
		{
			skillRatio = defender.GetSkillUseRatioByLogicID(Player.SkillID.Chasing);
			if(defender.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= skillRatio)
			{
				skillRatio = defender.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
				chosenSkill = Player.SkillID.BallHunter;
			}
			useSkill = UnityEngine.Random.Range(0, 100);
			if(skillRatio > 0 && doesOpponentYaocho)
			{
				useSkill = skillRatio - 1;
			}
			if(Player.GetSkillUseRatioByLogicID(chosenSkill, defender.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserOponentSkill] = chosenSkill + "," + useSkill + "," + skillRatio + "," + defender.GetSkillRatioMutiplier();
			}
			if(useSkill < skillRatio)
			{
				ChasingSuccess = true;
				lastPasserOponentSkill = chosenSkill;
			}
		}
		
		skillRatio = 0;
		int intensity = 0;
		if(logic_skillID != Player.SkillID.NULL)
		{
			skillRatio = attacker.GetSkillUseRatioByLogicID(logic_skillID); 
			
			// The fallback is tried only when the main skill's ratio is zero, and it is rolled at
			// its own ratio.
			if(skillRatio == 0) // Let Another Skill Activate played Jugement
			{
				Player.SkillID anotherSkill = AnotherLastPasserSkill(logic_skillID, attacker);
				if(anotherSkill != Player.SkillID.NULL)
				{
					skillRatio = attacker.GetSkillUseRatioByLogicID(anotherSkill);
					logic_skillID = anotherSkill;
				}
			}
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesPlayerYaocho)
		{
			useSkill = skillRatio - 1;
		}
		
		if(logic_skillID != Player.SkillID.NULL)
		{
			if(Player.GetSkillUseRatioByLogicID(logic_skillID, attacker.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = logic_skillID + "," + useSkill + "," + skillRatio + "," + attacker.GetSkillRatioMutiplier();
			}
		}
		
		if(useSkill < skillRatio)
		{
			intensity = attacker.GetSkillIntensityByLogicID(logic_skillID);
			Debug.Log (attacker.GetSkillNameByLogicID(logic_skillID));
			Debug.Log ("<color=lime>lastPasserUsedSkill =" + logic_skillID + "</color>");
			lastPasserUsedSkill = logic_skillID;
			
			GainEXP(attacker);
			ReduceFieldPlayerEnergy(defender);
			// A negative incoming margin is dropped instead of added: margin -15, factor 70 and
			// intensity 20 give 90.
			if(lastPassBonus < 0)
			{
				lastPassBonus = lastPasserFactor + intensity;
			}
			else
			{
				lastPassBonus = lastPassBonus + lastPasserFactor + intensity;
			}
			degreesOfSuccess[3] = lastPassBonus;
		}
		
		// Overlap or Sprint outruns the chaser: a fired chase is cancelled and no longer drains
		// the passer.
		if(lastPasserUsedSkill == Player.SkillID.Overlap || lastPasserUsedSkill == Player.SkillID.Sprint)
		{
			ChasingSuccess = false;
			lastPasserOponentSkill = Player.SkillID.NULL;
		}
		
		if(ChasingSuccess) // Chasing Success
		{
			intensity = defender.GetSkillIntensityByLogicID(chosenSkill);
			GainEXP(defender);
			
			// 吸収された選手は大きくスタミナを消耗する
			ChasedAndTired(intensity, attacker);
		} // Chasing Success End
		
		// Checks the field, so a passer skill set by an earlier phase also skips the contest.
		if(lastPasserUsedSkill != Player.SkillID.NULL)
		{
			return true;
		} // Skill Success
		
		lastPasserFactor = (int)UnityEngine.Random.Range(lastPasserFactor, lastPasserFactor * randomAdjuster);
		defenderFactor = (int)UnityEngine.Random.Range(defenderFactor, defenderFactor * randomAdjuster);
		if(lastPasserFactor > defenderFactor)
		{
			GainEXP(attacker);
			ReduceFieldPlayerEnergy(attacker);
		}
		else
		{
			ReduceFieldPlayerEnergy(defender);
			GainEXP(defender);
		}
		
		if(lastPasserOponentSkill == Player.SkillID.NULL)
		{
			lastPassBonus = lastPasserFactor - defenderFactor;
		}
		else
		{
			GainEXP(defender);
			ReduceFieldPlayerEnergy(attacker);
			intensity = defender.GetSkillIntensityByLogicID(lastPasserOponentSkill);
			// A fired defender skill subtracts its intensity from the rolled difference.
			lastPassBonus = lastPasserFactor - defenderFactor - intensity;
		}
		
		degreesOfSuccess[3] = lastPassBonus;
		return true;
	}

	/// <summary>
	/// Post player's toughness times 1.25 plus agility plus the margin, against the defender's
	/// toughness plus defence. The rolled difference replaces lastPassBonus, and the method always
	/// returns true.
	/// </summary>
	private bool PostPlayForHighBall() // for post play scene
	{
		int lastPasserFactor, defenderFactor;
		
		FieldPlayer defender = lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer postPlayer = lastPasser.GetComponent<FieldPlayer>();
		
		defenderFactor = GetParameter(defender, 5) + GetParameter(defender, 9); // Toughness and Defence
		lastPasserFactor = (int)(GetParameter(postPlayer, 5) * 1.25f) + GetParameter(postPlayer, 6) + lastPassBonus; //Toughness and Agillity
		Debug.Log ("Last Passer Param = " + lastPasserFactor);
		Debug.Log ("Opponent Param = " + defenderFactor);
		
		degreesOfSuccess[2] = lastPasserFactor;
		
		lastPasserFactor = (int)UnityEngine.Random.Range(lastPasserFactor, lastPasserFactor * randomAdjuster);
		defenderFactor = (int)UnityEngine.Random.Range(defenderFactor, defenderFactor * randomAdjuster);
		if(lastPasserFactor > defenderFactor)
		{
			GainEXP(postPlayer);
			ReduceFieldPlayerEnergy(postPlayer);
		}
		else
		{
			ReduceFieldPlayerEnergy(defender);
			GainEXP(defender);
		}
		
		lastPassBonus = lastPasserFactor - defenderFactor;
		
		degreesOfSuccess[3] = lastPassBonus;
		return true;
	}

	/// <summary>
	/// Shooter against shooterOpponent before the keeper, in this order: a defender skill that
	/// blocks outright (Chasing and BallHunter only drain), SuperClear's MayaClear block, automatic
	/// Overlap and MayaHead credits, the last passer's assist skill, the shooter's own skill, and
	/// last a stat contest by shot type. A fired shooter skill returns true at once, and a fired
	/// assist skill makes the stat contest unable to fail. Sets whichTypeOfShot for vsKeeper.
	/// </summary>
	private bool CanShoot(ShotType shotType, Player.SkillID logic_lastPasserSkill, Player.SkillID logic_shooterSkill, Player.SkillID logic_defenderSkill, bool addKeeper) // for Kick and Head and Counter
	{
		int attackFactor = 0, defenseFactor = 0;
		
		bool doesPlayerYaocho = false;
		bool doesOpponentYaocho = false;
		
		if(team == playerTeam)
		{
			doesPlayerYaocho = isYaocho();
		}
		else
		{
			doesOpponentYaocho = isYaocho();
		}
		
		FieldPlayer lastPasser = this.lastPasser.GetComponent<FieldPlayer>();
		FieldPlayer opponent = shooterOpponent.GetComponent<FieldPlayer>();
		FieldPlayer player = shooter.GetComponent<FieldPlayer>();
		
		int skillRatio = 0, intensity = 0;
		int useSkill = 0;
		bool YaochoFlag = false;
		Player.SkillID anotherLastPasserSkill = Player.SkillID.NULL;
		
		Player.SkillID chosenSkill = Player.SkillID.Chasing;
		if(logic_defenderSkill != Player.SkillID.NULL)
		{
			skillRatio = opponent.GetSkillUseRatioByLogicID(logic_defenderSkill);
			if(logic_defenderSkill == Player.SkillID.Chasing && opponent.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter) >= skillRatio)
			{
				skillRatio = opponent.GetSkillUseRatioByLogicID(Player.SkillID.BallHunter);
				chosenSkill = Player.SkillID.BallHunter;
			}
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		// Pinned roll as in the other phases: with doesOpponentYaocho and a ratio of 40, useSkill
		// becomes 39 and the skill fires.
		if(skillRatio > 0 && doesOpponentYaocho)
		{
			useSkill = skillRatio -1;
		}
		if(logic_defenderSkill != Player.SkillID.NULL)
		{
			if(Player.GetSkillUseRatioByLogicID(logic_defenderSkill, opponent.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = logic_defenderSkill + "," + useSkill + "," + skillRatio + "," + opponent.GetSkillRatioMutiplier();
			}
		}
		if(useSkill < skillRatio) // Chase Success
		{
			intensity = opponent.GetSkillIntensityByLogicID(logic_defenderSkill);
			shooterOpponentSkill = logic_defenderSkill;
			if(logic_defenderSkill == Player.SkillID.Chasing)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = chosenSkill + "," + useSkill + "," + skillRatio + "," + opponent.GetSkillRatioMutiplier();
				shooterOpponentSkill = chosenSkill;
				ChasedAndTired(opponent.GetSkillIntensityByLogicID(chosenSkill), player);
			}
		} // Chase End
		
		// Patterns 6 and 10 also give the defender a Sprint roll, which blocks the shot when it
		// fires.
		if(FinishPatternID == 6 || FinishPatternID == 10)
		{
			skillRatio = opponent.GetSkillUseRatioByLogicID(Player.SkillID.Sprint);
			useSkill = UnityEngine.Random.Range(0, 100);
			useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = Player.SkillID.Sprint + "," + useSkill + "," + skillRatio + "," + opponent.GetSkillRatioMutiplier();
			if(useSkill < skillRatio)
			{
				intensity = opponent.GetSkillIntensityByLogicID(Player.SkillID.Sprint);
				shooterOpponentSkill = Player.SkillID.Sprint;
			}
		}
		
		// shooterOpponentSkill may already hold a value, for example one copied from initiation in
		// the one-two scene; only Chasing and BallHunter let the shot go on.
		if(shooterOpponentSkill != Player.SkillID.NULL && shooterOpponentSkill != Player.SkillID.Chasing && shooterOpponentSkill != Player.SkillID.BallHunter)
		{
			// Slot 4 shows the pass margin minus the blocking skill's intensity.
			degreesOfSuccess[4] = degreesOfSuccess[3] - intensity;
			
			ReduceFieldPlayerEnergy(player);
			ReduceFieldPlayerEnergy(opponent);
			LevelOfSuccess = Result.ShotFailed;
			if(team == opposingTeam)
			{
				GainEXP(opponent);
			}
			return false;
		}
		
		skillRatio = 0;
		intensity = 0;
		// A SuperClear scene skill is rolled through the MayaClear ratio, and its block also
		// drains the shooter by SuperClear's intensity.
		if(logic_defenderSkill == Player.SkillID.SuperClear)
		{
			intensity = opponent.GetSkillIntensityByLogicID(logic_defenderSkill);
			useSkill = UnityEngine.Random.Range(0, 100);
			skillRatio = opponent.GetSkillUseRatioByLogicID(Player.SkillID.MayaClear);
			if(Player.GetSkillUseRatioByLogicID(Player.SkillID.MayaClear, opponent.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = Player.SkillID.MayaClear + "," + useSkill + "," + skillRatio + "," + opponent.GetSkillRatioMutiplier();
			}
			if(useSkill < skillRatio)
			{
				Debug.Log ("Maya Yoshida Cleared");
				shooterOpponentSkill = Player.SkillID.MayaClear;
				if(team == opposingTeam)
				{
					GainEXP(opponent);
				}
				degreesOfSuccess[4] = degreesOfSuccess[3] - intensity;
				
				ChasedAndTired(intensity, player);
				LevelOfSuccess = Result.ShotFailed;
				return false;
			}
		}
		
		skillRatio = 0;
		intensity = 0;
		if(overlappedSkillRatio > 0)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = Player.SkillID.Overlap + "," + overlappedSkillRatio + "," + overlappedSkillRatio + "," + player.GetSkillRatioMutiplier();
		}
		// Credited only when no shooter skill is recorded yet; a negative margin is floored at 0
		// before the intensity is added.
		if(defenderOverlapped && shooterUsedSkill == Player.SkillID.NULL)
		{
			Debug.Log (player.GetSkillNameByLogicID(Player.SkillID.Overlap));
			shooterUsedSkill = Player.SkillID.Overlap;
			intensity = player.GetSkillIntensityByLogicID(Player.SkillID.Overlap);
			ReduceFieldPlayerEnergy(opponent);
			if(lastPassBonus < 0)
			{
				lastPassBonus = 0;
			}
			lastPassBonus = lastPassBonus + intensity;
			degreesOfSuccess[4] = lastPassBonus;
			if(team == playerTeam)
			{
				GainEXP(player);
			}
		}
		
		// オーバーラップしたヘディング
		intensity = 0;
		if(mayaOverlappedSkillRatio > 0)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = Player.SkillID.MayaHead + "," + mayaOverlappedSkillRatio + "," + mayaOverlappedSkillRatio + "," + player.GetSkillRatioMutiplier();
		}
		// MayaHead ends the check with success and a header type, which is a diving header in
		// patterns 2 and 3.
		if(mayaYoshidaOverlapped && shooterUsedSkill == Player.SkillID.NULL)
		{
			Debug.Log (player.GetSkillNameByLogicID(Player.SkillID.MayaHead));
			shooterUsedSkill = Player.SkillID.MayaHead;
			intensity = player.GetSkillIntensityByLogicID(Player.SkillID.MayaHead);
			ReduceFieldPlayerEnergy(opponent);
			lastPassBonus = lastPassBonus + intensity;
			degreesOfSuccess[4] = lastPassBonus;
			if(FinishPatternID == 2 || FinishPatternID == 3)
			{
				whichTypeOfShot = ShotType.DivingHead;
			}
			else
			{
				whichTypeOfShot = ShotType.Head;
			}
			
			if(team == playerTeam)
			{
				GainEXP(player);
			}
			return true;
		}
		
		// カットインドリブルの場面では、ラストパサーのカットインドリブルをシュートに使う
		if(FinishPatternID == 25 || FinishPatternID == 26)
		{
			// In the cut-in dribble patterns, the shot passes straight to the keeper when
			// CutInDribble is already recorded as the last passer's skill.
			if(lastPasserUsedSkill == Player.SkillID.CutInDribble)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = Player.SkillID.CutInDribble + "," + 100 + "," + 100 + "," + player.GetSkillRatioMutiplier();
				shooterUsedSkill = Player.SkillID.CutInDribble;
				intensity = player.GetSkillIntensityByLogicID(Player.SkillID.CutInDribble);
				ReduceFieldPlayerEnergy(opponent);
				return true;
			}
		}
		
		skillRatio = 0;
		intensity = 0;
		if(logic_lastPasserSkill != Player.SkillID.NULL)
		{
			if(logic_lastPasserSkill == Player.SkillID.PostPlay) // ターゲットマンと統合
			{
				logic_lastPasserSkill = Player.SkillID.TargetMan;
			}
			
			skillRatio = lastPasser.GetSkillUseRatioByLogicID(logic_lastPasserSkill); 
			
			if(skillRatio == 0) // Let Another Skill Activate played Jugement
			{
				anotherLastPasserSkill = AnotherLastPasserSkill(logic_lastPasserSkill, lastPasser);
				if(anotherLastPasserSkill != Player.SkillID.NULL)
				{
					skillRatio = lastPasser.GetSkillUseRatioByLogicID(anotherLastPasserSkill);
					logic_lastPasserSkill = anotherLastPasserSkill;
				}
			}
			// A passer who already used a skill gets 1.5 times the ratio, so 30 becomes 45.
			if(lastPasserUsedSkill != Player.SkillID.NULL)
			{
				skillRatio = (int)(skillRatio * 1.5f);
			}
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesPlayerYaocho)
		{
			useSkill = skillRatio - 1;
		}
		
		if(useSkill < skillRatio) // Assisted
		{
			intensity = lastPasser.GetSkillIntensityByLogicID(logic_lastPasserSkill);
			Debug.Log (lastPasser.GetSkillNameByLogicID(logic_lastPasserSkill));
			// The earlier passer skill and its display string move to the second slot before the
			// new one is stored.
			if(lastPasserUsedSkill != Player.SkillID.NULL)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserSecondSkill] = useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill];
				lastPasserSecondSkill = lastPasserUsedSkill;
			}
			useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = logic_lastPasserSkill + "," + useSkill + "," + skillRatio + "," + lastPasser.GetSkillRatioMutiplier();
			lastPasserUsedSkill = logic_lastPasserSkill;
			if(anotherLastPasserSkill != Player.SkillID.NULL)
			{
				lastPasserUsedSkill = anotherLastPasserSkill;
			}
			Debug.Log ("<color=lime>lastPasserUsedSkill =" + logic_lastPasserSkill + "</color>");
			if(team == playerTeam)
			{
				GainEXP(lastPasser);
			}
			ReduceFieldPlayerEnergy(opponent);
			if(lastPassBonus < 0)
			{
				lastPassBonus = 0;
			}
			lastPassBonus = lastPassBonus + intensity;
			
			// YaochoFlag here records only that the assist skill fired; with it set, the stat
			// contest below cannot fail.
			YaochoFlag = true;
		}
		else if(logic_lastPasserSkill != Player.SkillID.NULL)
		{
			if(Player.GetSkillUseRatioByLogicID(logic_lastPasserSkill, lastPasser.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = logic_lastPasserSkill + "," + useSkill + "," + skillRatio + "," + lastPasser.GetSkillRatioMutiplier();
			}
		}
		
		skillRatio = 0;
		intensity = 0;
		if(logic_shooterSkill != Player.SkillID.NULL)
		{
			// Fantasista is rolled as FantasicShot and Dribbling as DribbleMaster.
			if(logic_shooterSkill == Player.SkillID.Fantasista)
			{
				logic_shooterSkill = Player.SkillID.FantasicShot;
			}
			if(logic_shooterSkill == Player.SkillID.Dribbling)
			{
				logic_shooterSkill = Player.SkillID.DribbleMaster;
			}
			
			skillRatio = player.GetSkillUseRatioByLogicID(logic_shooterSkill);
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesPlayerYaocho)
		{
			useSkill = skillRatio - 1;
		}
		
		// On a miss the fallback gets a fresh roll at its own ratio; the pinned roll is not
		// applied to it.
		if(useSkill >= skillRatio)
		{
			logic_shooterSkill = AnotherShooterSkill(logic_shooterSkill, player);
			if(logic_shooterSkill != Player.SkillID.NULL)
			{
				skillRatio = player.GetSkillUseRatioByLogicID(logic_shooterSkill);
				useSkill = UnityEngine.Random.Range(0, 100);
			}
		}
		if(logic_shooterSkill != Player.SkillID.NULL)
		{
			if(Player.GetSkillUseRatioByLogicID(logic_shooterSkill, player.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = logic_shooterSkill + "," + useSkill + "," + skillRatio + "," + player.GetSkillRatioMutiplier();
			}
		}
		
		if(useSkill < skillRatio) // Shoot Success
		{
			intensity = player.GetSkillIntensityByLogicID(logic_shooterSkill);
			Debug.Log (player.GetSkillNameByLogicID(logic_shooterSkill));
			shooterUsedSkill = logic_shooterSkill;
			if(team == playerTeam)
			{
				GainEXP(player);
			}
			ReduceFieldPlayerEnergy(opponent);
			if(lastPassBonus < 0)
			{
				lastPassBonus = 0;
			}
			lastPassBonus = lastPassBonus + intensity;
			degreesOfSuccess[4] = lastPassBonus;
			// バー集計後にシュートタイプをわける
			
			whichTypeOfShot = SelectShotType(shotType, player);
			return true;
		}
		
		// With a fired assist the shot type is chosen here; the switch below may still overwrite
		// it.
		if(YaochoFlag)
		{
			whichTypeOfShot = SelectShotType(shotType, player);
		}
		ReduceFieldPlayerEnergy(player);
		ReduceFieldPlayerEnergy(opponent);
		
		// Each case sets the attack and defence factors and whichTypeOfShot, and every attack side
		// adds lastPassBonus. Types not listed leave both factors at 0.
		switch(shotType)
		{
		case ShotType.Counter:
			attackFactor = (int)(GetParameter(player, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_SPEED_FACTOR").floatValue) + (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus;
			defenseFactor = (int)(GetParameter(opponent, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_SPEED_FACTOR_D").floatValue) + (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_DEFENSE_FACTOR_D").floatValue);
			whichTypeOfShot = ShotType.OneOnOne;
			break;
		case ShotType.Kick:
			attackFactor = GetParameter(player, 6) + lastPassBonus; // Agillity
			defenseFactor = GetParameter(opponent, 9); // Defence
			whichTypeOfShot = ShotType.Kick;
			break;
		case ShotType.Head:
			attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue) + (int)(GetParameter(player, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue) + lastPassBonus;
			defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(opponent, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
			whichTypeOfShot = ShotType.Head;
			break;
		case ShotType.DiveToCross:
			whichTypeOfShot = SelectShotType(shotType, player);
			if(whichTypeOfShot == ShotType.DivingHead)
			{
				attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_AGILITY_FACTOR").floatValue) + (int)(GetParameter(player, 3) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_HEADER_FACTOR").floatValue) + lastPassBonus;
				defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(opponent, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_SPEED_FACTOR_D").floatValue);
			}
			else
			{
				// from Diving Volley and Diving DirectShot
				attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_AGILITY_FACTOR").floatValue) + (int)(GetParameter(player, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_SPEED_FACTOR").floatValue) + lastPassBonus;
				defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(opponent, 4) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_SPEED_FACTOR_D").floatValue);
			}
			break;
		case ShotType.ControlShot:
			attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus; // Agillity
			defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue); // Defence
			whichTypeOfShot = ShotType.Kick;
			break;
		case ShotType.KickOrHead:
			whichTypeOfShot = SelectShotType(shotType, player);
			if(whichTypeOfShot == ShotType.DirectShot)
			{
				attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus; // Agillity
				defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue); // Defence
			}
			else
			{
				attackFactor = (int)(GetParameter(player, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue) + (int)(GetParameter(player, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue) + lastPassBonus;
				defenseFactor = (int)(GetParameter(opponent, 9) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(opponent, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
			}
			break;
		}
		Debug.Log ("Shooter Param = " + attackFactor);
		Debug.Log ("Opponent Param = " + defenseFactor);
		// An attacker already below the defence before any roll fails unless the assist fired.
		// With the player's isYaocho flag, the attack is raised to defence + 1 instead.
		if(attackFactor < defenseFactor && !YaochoFlag)
		{
			if(!doesPlayerYaocho)
			{
				degreesOfSuccess[4] = degreesOfSuccess[3] - defenseFactor;
				
				ReduceFieldPlayerEnergy(opponent);
				
				GainEXP(opponent);
				
				LevelOfSuccess = Result.ShotFailed;
				
				return false;
			}
			else // is Yaocho
			{
				attackFactor = defenseFactor + 1;
			}
		}
		
		attackFactor = (int)(UnityEngine.Random.Range(attackFactor, attackFactor * randomAdjuster));
		defenseFactor = (int)(UnityEngine.Random.Range(defenseFactor, defenseFactor * randomAdjuster));
		// With a fired assist, only a positive difference is added to the margin.
		if(YaochoFlag)
		{
			int attackNum = attackFactor - defenseFactor;
			if(attackNum < 0)
			{
				attackNum = 0;
			}
			lastPassBonus += attackNum;
			degreesOfSuccess[4] = lastPassBonus;
			return true;
		}
			
		if(attackFactor > defenseFactor)
		{
			// The margin is replaced by the difference: an attack of 110 against 95 leaves 15.
			lastPassBonus = attackFactor - defenseFactor;
			
			degreesOfSuccess[4] = lastPassBonus;
			
			ReduceFieldPlayerEnergy(player);
			GainEXP(player);
			return true;
		}
		
		// On a lost contest, slot 4 shows the pass margin minus the shortfall.
		degreesOfSuccess[4] = degreesOfSuccess[3] - (defenseFactor - attackFactor);
		if(doesPlayerYaocho)
		{
			Debug.LogWarning("Yaocho !!!!!!!!!!!!!!!!");
			ReduceFieldPlayerEnergy(player);
			GainEXP(player);
			return true;
		}
		
		ReduceFieldPlayerEnergy(opponent);
		
		LevelOfSuccess = Result.ShotFailed;
		
		GainEXP(opponent);
		
		return false;
	}
	
	/// <summary>
	/// Final contest against the defending keeper. MayaHead and a fired cut-in dribble skill score
	/// outright. Otherwise the shooter rolls a scene or shot-type skill and its fallback, and a
	/// fired skill scores unless BeatTheKeeperSkill finds a countering save. Then the keeper's main
	/// or fallback save skill can stop the shot, the isYaocho overrides apply, and finally shot
	/// power must exceed keeper power by more than a random share of it.
	/// </summary>
	private bool vsKeeper(ShotType shotType, Player.SkillID logic_skillID, Player.SkillID keeperMainSkillID) // Last Line 出場の選手と、GKを比較
	{
		Player.SkillID keeperSubSkillID = keeperMainSkillID;
		Player.SkillID shooterSubSkillID = Player.SkillID.NULL;
		Player.SkillID shooterThirdSkillID = logic_skillID;
		int shotFactor = 0, keeperFactor = 0;
		int skillRatio = 0, intensity = 0;
		int useSkill;
		
		bool doesPlayerYaocho = false;
		bool doesOpponentYaocho = false;
		bool skillSuccess = false;// フラグ
		
		// Only the attacking side's flag is read: the player side's only while playerTeamScore is
		// 0, the opposing side's always.
		if(team == playerTeam)
		{
			TheGoalKeeper = opposingTeam.goalKeeper;
			if(GameResult.playerTeamScore == 0)
			{
				doesPlayerYaocho = isYaocho();
			}
		}
		else
		{
			TheGoalKeeper = playerTeam.goalKeeper;
			doesOpponentYaocho = isYaocho();
		}
		
		GoalKeeper keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
		FieldPlayer shooter = this.shooter.GetComponent<FieldPlayer>();
		
		if(secondKickersShot)
		{
			shooter = secondFreeKicker.GetComponent<FieldPlayer>();
		}
		// The shooter spends energy before any check, including the outright goals below.
		ReduceFieldPlayerEnergy(shooter);
		
		if(shooterUsedSkill == Player.SkillID.MayaHead)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = Player.SkillID.MayaHead + ",100,100," + shooter.GetSkillRatioMutiplier();
			Debug.Log ("Maya Head!!!!!");
			intensity = shooter.GetSkillIntensityByLogicID(Player.SkillID.MayaHead);
			GainEXP(shooter);
			degreesOfSuccess[5] = lastPassBonus + intensity;
			return true;
		}
		
		// Cut In Dribble Scene
		if(FinishPatternID == 25 || FinishPatternID == 26)
		{
			if(shooterUsedSkill == Player.SkillID.CutInDribble || shooterUsedSkill == Player.SkillID.DribbleMaster)
			{
				intensity = shooter.GetSkillIntensityByLogicID(shooterUsedSkill);
				degreesOfSuccess[5] = lastPassBonus + intensity;
				return true;
			}
		}
		
		// vs Keeper
		// Scene Skill
		skillRatio = 0;
		intensity = 0;
		
		if(shooterThirdSkillID != Player.SkillID.NULL)
		{
			skillRatio = shooter.GetSkillUseRatioByLogicID(logic_skillID);
			// The ratio is multiplied by 1.5 when an earlier phase already credited a shooter
			// skill.
			if(shooterUsedSkill != Player.SkillID.NULL) // Effected prior Skill ones, calc priority
			{
				skillRatio = (int)(skillRatio * 1.5f);
			}
			//スキル名の判定と交換
			switch(shooterThirdSkillID)
			{
			// Swaps the scene skill for a related one with a higher ratio: SpinlessShot to
			// Maestro; TechnicalKick to Maestro, else Wizard; SuperHeader to TargetMan, on ties as
			// well.
			case Player.SkillID.SpinlessShot:
				if(skillRatio < shooter.GetSkillUseRatioByLogicID(Player.SkillID.Maestro))
				{
					skillRatio = shooter.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
					shooterThirdSkillID = Player.SkillID.Maestro;
				}
				break;
			case Player.SkillID.TechnicalKick:
				if(skillRatio < shooter.GetSkillUseRatioByLogicID(Player.SkillID.Maestro))
				{
					skillRatio = shooter.GetSkillUseRatioByLogicID(Player.SkillID.Maestro);
					shooterThirdSkillID = Player.SkillID.Maestro;
				}
				else if(skillRatio < shooter.GetSkillUseRatioByLogicID(Player.SkillID.Wizard))
				{
					skillRatio = shooter.GetSkillUseRatioByLogicID(Player.SkillID.Wizard);
					shooterThirdSkillID = Player.SkillID.Wizard;
				}
				break;
			case Player.SkillID.SuperHeader:
				if(skillRatio <= shooter.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan))
				{
					skillRatio = shooter.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
					shooterThirdSkillID = Player.SkillID.TargetMan;
				}
				break;
			}
		}
		else // シュートタイプごとのスキル
		{
			int skillRatioHeader = 0, skillRatioTargetMan = 0;
			switch(shotType)
			{
			case ShotType.Head:
				skillRatioHeader = shooter.GetSkillUseRatioByLogicID(Player.SkillID.SuperHeader);
				skillRatioTargetMan = shooter.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
				// Header types pick whichever of SuperHeader and TargetMan has the higher ratio,
				// with TargetMan on ties.
				if(skillRatioHeader <= skillRatioTargetMan)
				{
					skillRatio = skillRatioTargetMan;
					shooterThirdSkillID = Player.SkillID.TargetMan;
				}
				else
				{
					skillRatio = skillRatioHeader;
					shooterThirdSkillID = Player.SkillID.SuperHeader;
				}
				break;
				
			case ShotType.DivingHead:
				skillRatioHeader = shooter.GetSkillUseRatioByLogicID(Player.SkillID.SuperHeader);
				skillRatioTargetMan = shooter.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
				
				if(skillRatioHeader <= skillRatioTargetMan)
				{
					skillRatio = skillRatioTargetMan;
					shooterThirdSkillID = Player.SkillID.TargetMan;
				}
				else
				{
					skillRatio = skillRatioHeader;
					shooterThirdSkillID = Player.SkillID.SuperHeader;
				}
				break;
				
			case ShotType.DirectShot:
				shooterThirdSkillID = Player.SkillID.DirectShot;
				break;
			}
			
			
			// Other shot types leave the skill NULL and the ratio at 0.
			if(shooterThirdSkillID != Player.SkillID.NULL)
			{
				skillRatio = shooter.GetSkillUseRatioByLogicID(shooterThirdSkillID);
			}
		}
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesPlayerYaocho)
		{
			useSkill = skillRatio - 1;
		}
		// A FantasicShot or CutInShot credited earlier counts as the scene skill without a new
		// roll.
		if(shooterUsedSkill == Player.SkillID.FantasicShot)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterSecondSkill] = useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill];
			shooterSecondSkill = shooterUsedSkill;
			intensity = shooter.GetSkillIntensityByLogicID(shooterUsedSkill);
			GainEXP(shooter);
			degreesOfSuccess[5] = lastPassBonus + intensity;
			skillSuccess = true;
		}
		
		// CutInShot
		else if(shooterUsedSkill == Player.SkillID.CutInShot)
		{
			intensity = shooter.GetSkillIntensityByLogicID(Player.SkillID.CutInShot);
			GainEXP(shooter);
			degreesOfSuccess[5] = lastPassBonus + intensity;
			skillSuccess = true;
		}
		else if(useSkill < skillRatio) // Scene Skill
		{
			intensity = shooter.GetSkillIntensityByLogicID(shooterThirdSkillID);
			Debug.Log ("<color=cyan>" + shooter.GetSkillNameByLogicID(shooterThirdSkillID) + "</color>");
			
			if(shooterUsedSkill != Player.SkillID.NULL)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterSecondSkill] = useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill];
				shooterSecondSkill = shooterUsedSkill;
			}
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = shooterThirdSkillID + "," + useSkill + "," + skillRatio + "," + shooter.GetSkillRatioMutiplier();
			shooterUsedSkill = shooterThirdSkillID;
			GainEXP(shooter);
			degreesOfSuccess[5] = lastPassBonus + intensity;
			skillSuccess = true;
		}
		else if(shooterThirdSkillID != Player.SkillID.NULL && Player.GetSkillUseRatioByLogicID(shooterThirdSkillID, shooter.ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = shooterThirdSkillID + "," + useSkill + "," + skillRatio + "," + shooter.GetSkillRatioMutiplier();
		}
		
		// AnotherSkill
		skillRatio = 0;
		if(!skillSuccess) // スキルが成功してなかった場合
		{
			shooterSubSkillID = AnotherShooterSkill(shooterThirdSkillID, shooter); // Base is SceneSkill
			if(shooterSubSkillID != Player.SkillID.NULL)
			{
				// The fallback only gets the extra chance above the main skill: ratios of 40 and
				// 25 give a 15 in 100 roll.
				skillRatio = shooter.GetSkillUseRatioByLogicID(shooterSubSkillID) - shooter.GetSkillUseRatioByLogicID(shooterThirdSkillID);
				useSkill = UnityEngine.Random.Range(0, 100);
				if(skillRatio > 0 && doesPlayerYaocho)
				{
					useSkill = skillRatio - 1;
				}
				if(useSkill < skillRatio)
				{
					intensity = shooter.GetSkillIntensityByLogicID(shooterSubSkillID);
					Debug.Log ("<color=cyan>" + shooter.GetSkillNameByLogicID(shooterSubSkillID) + "</color>");
					
					if(shooterUsedSkill != Player.SkillID.NULL)
					{
						useSkillChecking[(int)UseSkillIndex.ShooterSecondSkill] = useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill];
						shooterSecondSkill = shooterUsedSkill;
					}
					useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = shooterSubSkillID + "," + useSkill + "," + skillRatio + "," + shooter.GetSkillRatioMutiplier();
					shooterUsedSkill = shooterSubSkillID;
					GainEXP(shooter);
					degreesOfSuccess[5] = lastPassBonus + intensity;
					skillSuccess = true;
				}
				else if(shooterSubSkillID != Player.SkillID.NULL && Player.GetSkillUseRatioByLogicID(shooterSubSkillID, shooter.ownedSkill) > 0)
				{
					useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = shooterSubSkillID + "," + useSkill + "," + skillRatio + "," + shooter.GetSkillRatioMutiplier();
				}
			}
		}
		
		if(skillSuccess) // スキルが成功していたら、キーパーを抜けるか
		{
			// keeperSubSkillID still equals the keeper's main skill at this point.
			if(BeatTheKeeperSkill(shooterUsedSkill, keeperSubSkillID))
			{
				return true;
			}
		}
		
		// Each case scales the shooter factor by lastFactor[0, type] and the keeper factor by
		// lastFactor[1, type]. Kick, free kicks and penalties add no lastPassBonus, except Kick
		// when a game-constant switch is 1.
		switch(shotType)
		{
		case ShotType.Kick:
			shotFactor = (int)(GetParameter(shooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("KICK_GOAL_KICK_FACTOR").floatValue);
			if(GameConstantDataManager.GetConstantData("ENABLE_MILADEX_VERSUS_KEEPER_KICK_SHOT_POWER").intValue == 1)
			{
				shotFactor = (int)(shotFactor + GetParameter(shooter, 6) + lastPassBonus);
			}
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.Kick]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.Kick]);
			break;
			
		case ShotType.Head:
			shotFactor = (int)(GetParameter(shooter, 3) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_GOAL_HEADER_FACTOR").floatValue) + (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.Head]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.Head]);
			break;
			
		case ShotType.DivingHead:
			shotFactor = (int)(GetParameter(shooter, 3) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_GOAL_HEADER_FACTOR").floatValue) + (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.DivingHead]);
			
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.DivingHead]);
			break;
			
		case ShotType.DirectShot:
			shotFactor = (int)(GetParameter(shooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIRECT_SHOT_GOAL_KICK_FACTOR").floatValue) + (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIRECT_SHOT_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.DirectShot]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.DirectShot]);
			break;
			
		case ShotType.ControlShot:
			shotFactor = (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus; // Agillity
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.ControlShot]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Defense) * savingRate); // Defence
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.ControlShot]);
			break;
			
		case ShotType.OneOnOne:
			shotFactor = (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_ON_ONE_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus; // Agillity
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.OneOnOne]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Defense) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.OneOnOne]);
			break;
			
		case ShotType.FreeKick:
			shotFactor = (int)(GetParameter(shooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_KICK_FACTOR").floatValue) + (int)(GetParameter(shooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_CONTROL_FACTOR").floatValue) + (int)(GetParameter(shooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_TOUGHNESS_FACTOR").floatValue);
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.FreeKick]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Toughness) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.FreeKick]);
			break;
			
		case ShotType.PK:
			shotFactor = (int)(GetParameter(shooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_AGILITY_FACTOR").floatValue) + (int)(GetParameter(shooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_CONTROL_FACTOR").floatValue) + (int)(GetParameter(shooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_TOUGHNESS_FACTOR").floatValue);
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.PK]);
			keeperFactor = (int)(GKParam(keeper, keeper.Saving) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_SAVING_FACTOR").floatValue) + GKParam(keeper, keeper.Toughness);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.PK]);
			break;
			
		case ShotType.ShortRangeFK:
			shotFactor = (int)(GetParameter(shooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_KICK_FACTOR").floatValue) + (int)(GetParameter(shooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_CONTROL_FACTOR").floatValue) + (int)(GetParameter(shooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_TOUGHNESS_FACTOR").floatValue); // Kick 
			shotFactor = (int)(shotFactor * lastFactor[0, (int)ShotType.ShortRangeFK]);
			keeperFactor = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Toughness) * savingRate);
			keeperFactor = (int)(keeperFactor * lastFactor[1, (int)ShotType.ShortRangeFK]);
			break;
		}
		keeperToughness = GKParam(keeper, keeper.Toughness);
		// When a skill fired, slot 5 keeps the skill's value.
		if(!skillSuccess)
		{
			degreesOfSuccess[5] = shotFactor;
		}
		
		// for PostPlay Scene
		if(FinishPatternID == 12)
		{
			// Pattern 12 raises the keeper factor by half, and pattern 23 (below) by a fifth.
			keeperFactor = (int)(keeperFactor * 1.5f);
		}
		
		// for CutIn Scene
		else if(FinishPatternID == 23)
		{
			keeperFactor = (int)(keeperFactor * 1.2f);
		}
		
		// This point is reached with a fired shooter skill only when BeatTheKeeperSkill rejected
		// it against the main save.
		skillRatio = keeper.GetSkillUseRatioByLogicID(keeperMainSkillID);
		
		useSkill = UnityEngine.Random.Range(0, 100);
		if(skillRatio > 0 && doesOpponentYaocho)
		{
			useSkill = skillRatio - 1;
		}
		if(keeperMainSkillID != Player.SkillID.NULL)
		{
			if(Player.GetSkillUseRatioByLogicID(keeperMainSkillID, keeper.ownedSkill) > 0)
			{
				useSkillChecking[(int)UseSkillIndex.KeeperSkill] = keeperMainSkillID + "," + useSkill + "," + skillRatio + "," + keeper.GetSkillRatioMutiplier();
			}
		}
		
		if(useSkill < skillRatio) // Keeper's main skill
		{
			Debug.Log (keeper.GetSkillNameByLogicID(keeperMainSkillID));
			keeperSkill = keeperMainSkillID;
			GainEXP(keeper);
			degreesOfSuccess[6] = shotFactor - (keeper.GetSkillIntensityByLogicID(keeperMainSkillID) + keeperFactor);
			return false;
		}
		else
		{
			skillRatio = 0;
			// Fallback save. When it exists, a fired shooter skill is first checked against it;
			// when it does not, a fired shooter skill scores.
			keeperSubSkillID = AnotherKeeperSkill(keeperMainSkillID, keeper); 
			if(keeperSubSkillID != Player.SkillID.NULL) // If Keeper has a sub skill
			{
				if(skillSuccess)
				{
					if(BeatTheKeeperSkill(shooterUsedSkill, keeperSubSkillID))
					{
						return true;
					}
				}
				// Extra chance only: SuperSaving at 50 over PunchingSave at 30 gives 20 in 100.
				skillRatio = keeper.GetSkillUseRatioByLogicID(keeperSubSkillID) - keeper.GetSkillUseRatioByLogicID(keeperMainSkillID);
				useSkill = UnityEngine.Random.Range(0, 100);
				if(keeperSubSkillID != Player.SkillID.NULL)
				{
					if(Player.GetSkillUseRatioByLogicID(keeperSubSkillID, keeper.ownedSkill) > 0)
					{
						useSkillChecking[(int)UseSkillIndex.KeeperSkill] = keeperSubSkillID + "," + useSkill + "," + skillRatio + "," + keeper.GetSkillRatioMutiplier();
					}
				}
				if(useSkill < skillRatio)
				{
					Debug.Log (keeper.GetSkillNameByLogicID(keeperSubSkillID));
					keeperSkill = keeperSubSkillID;
					GainEXP(keeper);
					degreesOfSuccess[6] = shotFactor - (keeper.GetSkillIntensityByLogicID(keeperSubSkillID) + keeperFactor);
					return false;
				}
			}
			else if(skillSuccess)
			{
				return true;
			}
		}
		
		// if both failed
		if(doesPlayerYaocho)
		{
			Debug.LogWarning("Yaocho !!!!!!!!!!!!!!!!");
			GainEXP(shooter);
			return true;
		}
		
		if(doesOpponentYaocho)
		{
			Debug.LogWarning("Yaocho !!!!!!!!!!!!!!!!");
			GainEXP(keeper);
			degreesOfSuccess[6] = -keeperFactor;
			return false;
		}
		
		Debug.Log ("<color=magenta>#</color>Shot Power = " + shotFactor);
		Debug.Log ("<color=magenta>#</color>Saving Power = " + keeperFactor);
		
		// Keeper power above shot power saves outright; a tie goes on to the breaking roll.
		if(keeperFactor > shotFactor)
		{
			GainEXP(keeper);
			
			ReduceGoalKeeperEnergy(keeper);
			degreesOfSuccess[6] = shotFactor - keeperFactor;
			return false;
		}
		
		// calc Breaking Factor
		int breakingFactor = shotFactor - keeperFactor;
		// The surplus must beat a roll from half the keeper factor up to one below it. With keeper
		// 100, a shot of 150 or less always fails, 200 or more always scores, and 170 (surplus 70)
		// scores when the roll lands on 50 to 69.
		int keeperDefendFactor = UnityEngine.Random.Range((int)keeperFactor / 2, keeperFactor);
		if(breakingFactor > keeperDefendFactor)
		{
			Debug.Log ("<color=magenta> ii= = " + keeperDefendFactor + "</color>");
			ReduceFieldPlayerEnergy(shooter);
			GainEXP(shooter);
			return true;
		}
		
		// A strong shot that is saved leaves keeperBreakingPower for BreakTheKeeper in L_FreeKick,
		// ShortRange_FreeKick and CtoC_Middle.
		keeperBreakingPower = (int)(shotFactor * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("KEEPER_BREAKING_FACTOR").floatValue);
		GainEXP(keeper);
		ReduceGoalKeeperEnergy(keeper);
		degreesOfSuccess[6] = breakingFactor - keeperDefendFactor;
		return false;
	}
	
	/// <summary>
	/// Foul chance on an attacker, from the weighted paramID stat and toughness of both players.
	/// When the attacker's side is higher, the gap plus lastPassBonus, clamped between
	/// MIN_FAUL_RATE and MAX_FAUL_RATE, is the percent chance. A gap of 15 with a margin of 10
	/// gives 25 in 100 when that lies inside the clamp; a defender at least as strong means no
	/// foul.
	/// </summary>
	private bool isFauled(GameObject player, GameObject opponent, int paramID, int defParamID)
	{
		FieldPlayer attacker = player.GetComponent<FieldPlayer>();
		FieldPlayer defender = opponent.GetComponent<FieldPlayer>();
		
		int attackFactor = (int)(GetParameter(attacker, paramID) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_ATK_PARAM_FACTOR").floatValue) + (int)(GetParameter(attacker, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_TOUGHNESS_FACTOR").floatValue);
		int defenseFactor = (int)(GetParameter(defender, paramID) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_DEF_PARAM_FACTOR").floatValue) + (int)(GetParameter(defender, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_TOUGHNESS_FACTOR").floatValue);
		if(attackFactor > defenseFactor)
		{
			attackFactor = attackFactor - defenseFactor;
			attackFactor = attackFactor + lastPassBonus;
			Debug.LogWarning ("AttackParam = " + attackFactor);
			if(attackFactor > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_FAUL_RATE").intValue)
			{
				attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_FAUL_RATE").intValue;
			}
			if(attackFactor < DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MIN_FAUL_RATE").intValue)
			{
				attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MIN_FAUL_RATE").intValue;
			}
			int goalJudgement = UnityEngine.Random.Range(0, 100);
			if(goalJudgement < attackFactor)
			{
				Debug.LogWarning("Fauled!! Attack Parameter = " + attackFactor + ". Defense Parameter = " + goalJudgement + ".");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Credits the goal. The scorer is secondFreeKicker after a second-kicker free kick, and the
	/// last passer when CutInShot was their skill (checked last, so it wins). It then updates the
	/// scorer and the GameResult score, scorer lists and times for the attacking side.
	/// </summary>
	private void Goal()
	{
		GameObject shootingPlayer = shooter;
		if(secondKickersShot)
		{
			shootingPlayer = secondFreeKicker;
		}
		if(lastPasserUsedSkill == Player.SkillID.CutInShot)
		{
			shootingPlayer = lastPasser;
		}
		FieldPlayer score = shootingPlayer.GetComponent<FieldPlayer>();
		score.score++;
		
		if(team == playerTeam)
		{
			GameResult.PlayerGold();
			GameResult.playerTeamScore++;
			if(GameResult.playerTeamScore == 1)
			{
				GameResult.user_scorer_footballer_id = score.NumberInTheClub;
				GameResult.user_scorer_footballer_name = shootingPlayer.name;
			}
			// Indexed by the new score minus one, so these arrays must have room for every goal.
			GameResult.playerTeamsScoreres[GameResult.playerTeamScore - 1] = shootingPlayer.name;
			GameResult.playerTeamScoredTime[GameResult.playerTeamScore - 1] = whenItHappend;
			shootingPlayer.GetComponent<Player>().ratingOnThePlay = shootingPlayer.GetComponent<Player>().ratingOnThePlay + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GOAL_RATING_BONUS").floatValue;
			GameResult.playerTeamsScoreresList.Add(score.NumberInTheClub);
		}
		else
		{
			GameResult.OpposingGold();
			GameResult.opposingTeamScore++;
			if(GameResult.opposingTeamScore == 1)
			{
				// A club number of zero falls back to npcID for the first opposing scorer.
				if(score.NumberInTheClub != 0)
				{
				GameResult.opponent_scorer_footballer_id = score.NumberInTheClub;
				GameResult.opponent_scorer_footballer_name = shootingPlayer.name;
				}
				else
				{
					GameResult.opponent_scorer_footballer_id = score.npcID;
					GameResult.opponent_scorer_footballer_name = shootingPlayer.name;
				}
			}
			GameResult.opposingTeamsScoreres[GameResult.opposingTeamScore - 1] = shootingPlayer.name;
			GameResult.opposingTeamScoredTime[GameResult.opposingTeamScore - 1] = whenItHappend;
			GameResult.opposingTeamsScoreresList.Add(score.NumberInTheClub);
		}
	}
	#endregion

	#region Shared Method - Parameters and Energy Mangements
	/// <summary>
	/// Returns a stat plus its bonus for ids 2 to 9 (Tactics, without a bonus, for 10), scaled by
	/// Energy / MaxEnergy and truncated, so at full energy the raw sum comes back. Any other id
	/// throws.
	/// </summary>
	public static int GetParameter(FieldPlayer player, int paramID)
	{
		int param = 0;
		switch(paramID)
		{
		case 6: // Agility
			param = player.Agility + player.AgilityBonus;
			break;
		case 7:  // Assist
			param = player.Assist + player.AssistBonus;
			break;
		case 8: // Control
			param = player.Control + player.ControlBonus;
			break;
		case 9: // Defence
			param = player.Defense + player.DefenseBonus;
			break;
		case 3: // Header
			param = player.Header + player.HeaderBonus;
			break;
		case 2: // Kick
			param = player.ShotPower + player.ShotBonus;
			break;
		case 4: // Speed
			param = player.Speed + player.SpeedBonus;
			break;
		case 5: // Toughness
			param = player.Toughness + player.ToughnessBonus;
			break;
		case 10: // Tactics
			param = player.Tactics;
			break;
		default:
			throw new System.Exception("wrong paramID=" + paramID);
		}
		param = (int)(param * (player.Energy / player.MaxEnergy));
		return param;
	}
	
	/// <summary>
	/// Keeper stat plus gkCoachSysBonus, scaled by energy in the same way; callers pass the stat
	/// value itself, not an id.
	/// </summary>
	public static int GKParam(GoalKeeper keeper, int param)
	{
		param = (int)((param + keeper.gkCoachSysBonus) * (keeper.Energy / keeper.MaxEnergy));
		return param;
	}
	
	/// <summary>
	/// Loss is (Total - stamina - stamina bonus) / (stamina + bonus) in integer division: Total 500
	/// with stamina 80 and bonus 20 costs 4. Energy never drops below 1.
	/// </summary>
	public void ReduceFieldPlayerEnergy(FieldPlayer player)
	{
		int energyLoss = (player.Total - player.Stamina - player.StaminaBonus) / (player.Stamina + player.StaminaBonus);
		player.Energy = player.Energy - energyLoss;
		if(player.Energy < 1)
		{
			player.Energy = 1;
		}
		Debug.Log (player.gameObject + " Energy = " + player.Energy);
	}
	
	/// <summary>
	/// Loss is twice the sum of Jump, Saving, Toughness and Defense divided by Stamina:
	/// (60+70+50+40)*2/55 = 8. Energy never drops below 1.
	/// </summary>
	public void ReduceGoalKeeperEnergy(GoalKeeper keeper)
	{
		int energyConst = (keeper.Jump + keeper.Saving + keeper.Toughness + keeper.Defense) * 2 / keeper.Stamina;
		keeper.Energy = keeper.Energy - energyConst;
		if(keeper.Energy < 1)
		{
			keeper.Energy = 1;
		}
		Debug.Log (keeper.gameObject + " Energy = " + keeper.Energy);
	}
	
	/// <summary>
	/// Adds PLAYER_RATING_BONUS to the match rating, capped at 10, and the exp copied in Awake.
	/// Several phases call it both for a fired skill and for a won contest, so one action can pay
	/// twice.
	/// </summary>
	public void GainEXP(Player player)
	{
		player.ratingOnThePlay = player.ratingOnThePlay + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAYER_RATING_BONUS").floatValue;
		if(player.ratingOnThePlay >= 10)
		{
			player.ratingOnThePlay = 10;
		}
		player.EXPinTheGame = player.EXPinTheGame + exp;
	}
	
	private bool theLastChance(Team team)
	{
		return false;
	}
	
	/// <summary>
	/// Like ReduceFieldPlayerEnergy, but it divides by Stamina alone and adds the chaser's
	/// intensity: Total 500, stamina 80 and bonus 20 with intensity 15 cost 5 + 15 = 20.
	/// InitiateAttack passes the skill ratio here instead of an intensity.
	/// </summary>
	private void ChasedAndTired(int skillIntensity, FieldPlayer player)
	{
		int reduceEnergy = (player.Total - player.Stamina - player.StaminaBonus) / player.Stamina;
		reduceEnergy = reduceEnergy + skillIntensity;
		player.Energy = player.Energy - reduceEnergy;
		if(player.Energy < 1)
		{
			player.Energy = 1;
		}
		Debug.Log (player.gameObject + " Chased. And " + player.gameObject + " Energy = " + player.Energy);
	}
	#endregion

	#region Shared Method - Variables of Other Situations
	/// <summary>
	/// Turns an interception into a new attack by the other side. It resets flags, sets
	/// isIntercepted, swaps team and the facing keeper, and re-enters a cross scene chosen by
	/// newID: 0 left, 1 right, 11 either at even odds. isIntercepted stays true through the replay,
	/// so InitiateAttack cannot intercept again.
	/// </summary>
	private void Intercepted(int newID)
	{
		Debug.LogWarning("Intercepted !!!!");
		reverseFlag = false;
		defenderOverlapped = false;
		isIntercepted = true;
		FinishPatternID = newID;
		// Swaps only when team is one of the two known teams.
		if(team == playerTeam)
		{
			team = opposingTeam;
			TheGoalKeeper = playerTeam.goalKeeper;
		}
		else if(team == opposingTeam)
		{
			team = playerTeam;
			TheGoalKeeper = opposingTeam.goalKeeper;
		}
		
		switch(newID)
		{
		case 0:
			LtoC_Cross();
			break;
		case 1:
			RtoC_Cross();
			break;
		case 11:
			// Rolls 0 to 49 of 0 to 99 pick the left cross, so each side is equally likely.
			int newer = UnityEngine.Random.Range(0, 100);
			if(newer < 50)
			{
				FinishPatternID = 0;
				LtoC_Cross();
			}
			else
			{
				FinishPatternID = 1;
				RtoC_Cross();
			}
			break;
		}
	} // Intercepted ends
	
	/// <summary>
	/// Rolls 0 to keeperBreakingPower inclusive. When the roll exceeds the keeper toughness
	/// recorded in vsKeeper, the keeper is drained by the rolled amount, never below 1.
	/// </summary>
	private void BreakTheKeeper()
	{
		GoalKeeper brokenKeeper = TheGoalKeeper.GetComponent<GoalKeeper>();
		if(keeperBreakingPower > 0)
		{
			keeperBreakingPower = UnityEngine.Random.Range(0, keeperBreakingPower + 1);
		}
		if(keeperToughness < keeperBreakingPower)
		{
			Debug.LogWarning("Keeper Broken !!!!");
			brokenKeeper.Energy = brokenKeeper.Energy - keeperBreakingPower;
			if(brokenKeeper.Energy < 1)
			{
				brokenKeeper.Energy = 1;
			}
			Debug.Log (brokenKeeper.gameObject + " Energy = " + brokenKeeper.Energy);
		}
	}
	
	/// <summary>
	/// Looks up TheGame on every call and returns its isYaocho flag.
	/// </summary>
	private bool isYaocho()
	{ // ゲーム情報を使って八百長か否かを返す
	  	TheGame Game = FindObjectOfType(typeof(TheGame)) as TheGame;
	  	return Game.isYaocho;
	}

	/// <summary>
	/// Maps a requested type to the finish used: Counter becomes OneOnOne and DivingHead becomes
	/// Head. HeadOrKick decides KickOrHead (header or direct shot) and DiveToCross (diving header
	/// or direct shot). Unlisted types become Kick.
	/// </summary>
	private ShotType SelectShotType(ShotType shotType, FieldPlayer attacker)
	{
		switch(shotType)
		{
		case ShotType.Counter:
			return ShotType.OneOnOne;
		case ShotType.Kick:
			return ShotType.Kick;
		case ShotType.Head:
			return ShotType.Head;
		case ShotType.DivingHead:
			return ShotType.Head;
		case ShotType.ControlShot:
			return ShotType.ControlShot;
		case ShotType.KickOrHead:
			if(HeadOrKick(attacker))
			{
				return ShotType.Head;
			}
			else
			{
				return ShotType.DirectShot;
			}
		case ShotType.DiveToCross:
			if(HeadOrKick(attacker))
			{
				return ShotType.DivingHead;
			}
			else
			{
				return ShotType.DirectShot;
			}
		default:
			return ShotType.Kick;
		}
	}
	
	/// <summary>
	/// Compares the summed levels of SuperHeader, MayaHead and TargetMan with the higher of
	/// DirectShot and Striker. On a tie the header wins only if the Header stat beats Kick: levels
	/// 2+0+1 against 3 tie, so Header 60 against Kick 55 means a header.
	/// </summary>
	private bool HeadOrKick(FieldPlayer attacker) // true for header and false for DirectShot
	{
		int headerLevel = 0;
		int directShotLevel = 0;
		
		headerLevel = attacker.GetSkillLevelByLogicID(Player.SkillID.SuperHeader);
		headerLevel += attacker.GetSkillLevelByLogicID(Player.SkillID.MayaHead);
		headerLevel += attacker.GetSkillLevelByLogicID(Player.SkillID.TargetMan);
		
		directShotLevel = attacker.GetSkillLevelByLogicID(Player.SkillID.DirectShot);
		if(directShotLevel < attacker.GetSkillLevelByLogicID(Player.SkillID.Striker))
		{
			directShotLevel = attacker.GetSkillLevelByLogicID(Player.SkillID.Striker);
		}
		
		if(headerLevel == directShotLevel)
		{
			if(GetParameter(attacker, 3) > GetParameter(attacker, 2))
			{
				return true;
			}
		}
		else if(headerLevel > directShotLevel)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Best randomized agility among the flank's players (role group 0 on the left, 1 on the
	/// right), leaving out the three attacking roles; returns null when no one's score is positive.
	/// </summary>
	private GameObject SelectAnotherSideForward(Side side)
	{
		GameObject selectedPlayer = null;
		GameObject player;
		FieldPlayer player_FP;
		int bestRandomFactor = 0, param = 0;
		int roleID = 20;
		switch(side)
		{
		case Side.Left:
			roleID = 0;
			break;
		case Side.Right:
			roleID = 1;
			break;
		}
		
		foreach(int i in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[i];
			if(player != initiator && player != lastPasser && player != shooter)
			{
				player_FP = player.GetComponent<FieldPlayer>();
				param = GetParameter(player_FP, 6);
				Debug.Log (player + "'s Parameter = " + param);
				
				param = (int) UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
				
				if(param > bestRandomFactor)
				{
					bestRandomFactor = param;
					selectedPlayer = player;
				}
				else if(player == null)
				{
					selectedPlayer = player;
				}
			}
		} // Role Play's End
		return selectedPlayer;
	}
	
	/// <summary>
	/// Decides whether a fired shooter skill beats a keeper skill. PunchingSave always stops
	/// ControlShot and FantasicShot; it stops SpinlessShot and Maestro in pattern 12 and Striker in
	/// patterns 19 and 20. Every other pairing lets the shot through.
	/// </summary>
	private bool BeatTheKeeperSkill(Player.SkillID shooterSkill, Player.SkillID keeperSkill)
	{
		if(shooterSkill == Player.SkillID.ControlShot || shooterSkill == Player.SkillID.FantasicShot)
		{
			if(keeperSkill == Player.SkillID.PunchingSave)
			{
				return false;
			}
		}
		if(shooterSkill == Player.SkillID.SpinlessShot || shooterSkill == Player.SkillID.Maestro)
		{
			if(keeperSkill == Player.SkillID.PunchingSave && FinishPatternID == 12)// ポストプレー
			{
				return false;
			}
		}
		if(shooterSkill == Player.SkillID.Striker)
		{
			if(FinishPatternID == 19 || FinishPatternID == 20)
			{
				if(keeperSkill == Player.SkillID.PunchingSave)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	#region Shared Method - Skill Process
	/// <summary>
	/// Fallback for Regista only, chosen by skill level. PlayMaker wins when it is positive and at
	/// least Regista and Pivote. In patterns 4 and 5 the next options are Pivote, DribbleMaster or
	/// Dribbling, each needing to be positive and not below Dribbling; elsewhere Pivote is used if
	/// positive.
	/// </summary>
	private Player.SkillID AnotherInitiatorSkill(Player.SkillID mainInitiatorSkill, FieldPlayer thisPlayer)
	{
		int skillLevel = thisPlayer.GetSkillLevelByLogicID(mainInitiatorSkill);
		int skillLevelSecondRate = 0;
		int skillLevelThirdRate = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Dribbling);
		int skillLevelForthRate = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.DribbleMaster);
		int skillLevelFifthRate = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Pivote);
		int skillLevelSixthRate = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.PlayMaker);
		if(mainInitiatorSkill == Player.SkillID.Regista)
		{
			if(skillLevelSixthRate > 0 && skillLevelSixthRate >= skillLevel && skillLevelSixthRate >= skillLevelFifthRate)
			{
				return Player.SkillID.PlayMaker;
			}
			if(FinishPatternID == 4 || FinishPatternID == 5)
			{
				if(skillLevelFifthRate > 0 && skillLevelFifthRate >= skillLevelThirdRate)
				{
					return Player.SkillID.Pivote;
				}
				else if(skillLevelForthRate > 0 && skillLevelForthRate >= skillLevelThirdRate)
				{
					return Player.SkillID.DribbleMaster;
				}
				else if(skillLevelThirdRate > 0)
				{
					return Player.SkillID.Dribbling;
				}
			}
			else if(skillLevelFifthRate > 0)
			{
				return Player.SkillID.Pivote;
			}
		}
		
		return Player.SkillID.NULL;
	}
	
	/// <summary>
	/// Fallback passer skill by level for PinpointCross, KillerPass, TargetMan, CutInDribble and
	/// Overlap; NULL for any other skill or when the player lacks the alternatives.
	/// </summary>
	private Player.SkillID AnotherLastPasserSkill(Player.SkillID mainSkill, FieldPlayer thisPlayer)
	{
		int skillLevel = 0;
		
		if(mainSkill == Player.SkillID.PinpointCross)
		{
			skillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Craque);
			// directFree
			if(FinishPatternID == 13 || FinishPatternID == 14)
			{
				// Patterns 13 and 14 take the highest of four values, with ties going first to
				// Maestro, then Wizard, TechnicalKick and Craque.
				int anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.TechnicalKick);
				int maestroSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Maestro);
				int wizardSkill = thisPlayer.GetSkillIntensityByLogicID(Player.SkillID.Wizard);
				if(anotherSkillLevel == 0 && maestroSkillLevel == 0 && skillLevel == 0 && wizardSkill == 0)
				{
					return Player.SkillID.NULL;
				}
				if(maestroSkillLevel >= anotherSkillLevel && maestroSkillLevel >= skillLevel && maestroSkillLevel >= wizardSkill)
				{
					return Player.SkillID.Maestro;
				}
				if(wizardSkill >= maestroSkillLevel && wizardSkill >= anotherSkillLevel && wizardSkill >= skillLevel)
				{
					return Player.SkillID.Wizard;
				}
				if(anotherSkillLevel >= maestroSkillLevel && anotherSkillLevel >= skillLevel && anotherSkillLevel >= wizardSkill)
				{
					return Player.SkillID.TechnicalKick;
				}
				if(skillLevel >= maestroSkillLevel && skillLevel >= anotherSkillLevel && skillLevel >= wizardSkill)
				{
					return Player.SkillID.Craque;
				}
			}
			// others
			else if(skillLevel > 0)
			{
				return Player.SkillID.Craque;
			}
		}
		
		if(mainSkill == Player.SkillID.KillerPass)
		{
			skillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Craque);
			int anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Pivote);
			if(skillLevel == 0 && anotherSkillLevel == 0)
			{
				return Player.SkillID.NULL;
			}
			// Pivote wins ties with Craque.
			if(anotherSkillLevel >= skillLevel)
			{
				return Player.SkillID.Pivote;
			}
			else if(skillLevel > 0)
			{
				return Player.SkillID.Craque;
			}
		}
		
		if(mainSkill == Player.SkillID.TargetMan)
		{
			int anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.PostPlay);
			if(anotherSkillLevel > 0)
			{
				return Player.SkillID.PostPlay;
			}
		}
		int anotherSkillLevel2 = 0;
		if(mainSkill == Player.SkillID.CutInDribble)
		{
			anotherSkillLevel2 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.DribbleMaster);
			
			if(anotherSkillLevel2 > 0)
			{
				return Player.SkillID.DribbleMaster;
			}
		}
		
		int anotherSkillLevel2_O = 0, anotherSkillLevel3_O = 0;
		
		if(mainSkill == Player.SkillID.Overlap)
		{
			// Overlap falls back only in patterns 0, 1, 23 and 24: Sprint first, then, in 23 and
			// 24, the best dribble skill.
			if(FinishPatternID == 0 || FinishPatternID == 23 || FinishPatternID == 1 || FinishPatternID == 24)
			{
				int anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Sprint);
				if(anotherSkillLevel4 > 0)
				{
					return Player.SkillID.Sprint;
				}
				else
				{
					if(FinishPatternID == 23 || FinishPatternID == 24)
					{
						anotherSkillLevel2_O = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.DribbleMaster);
						anotherSkillLevel3_O = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.CutInDribble);
						anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Dribbling);
						if(anotherSkillLevel2_O > 0 && anotherSkillLevel2_O >= anotherSkillLevel3_O && anotherSkillLevel2_O >= anotherSkillLevel4)
						{
							return Player.SkillID.DribbleMaster;
						}
						else if(anotherSkillLevel3_O > 0 && anotherSkillLevel3_O >= anotherSkillLevel4)
						{
							return Player.SkillID.CutInDribble;
						}
						else if(anotherSkillLevel4 > 0)
						{
							return Player.SkillID.Dribbling;
						}
					}
				}
			}
		}
		
		return Player.SkillID.NULL;
	}
	
	/// <summary>
	/// Fallback shooter skill, mostly requiring a higher level than the main skill. ControlShot
	/// falls back to FantasicShot (any level) or Striker; DirectShot to Striker, FantasicShot or
	/// ControlShot; DribbleMaster to Dribbling. FantasicShot falls back to PlayMaker, Sprint
	/// (pattern 6) or Fantasista, and Dribbling or CutInDribble to DribbleMaster at any level.
	/// </summary>
	private Player.SkillID AnotherShooterSkill(Player.SkillID mainShooterSkill, FieldPlayer thisPlayer)
	{
		int skillLevel = thisPlayer.GetSkillLevelByLogicID(mainShooterSkill);
		int anotherSkillLevel = 0;
		if(mainShooterSkill == Player.SkillID.ControlShot)
		{
			int anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.FantasicShot);
			if(anotherSkillLevel4 > 0)
			{
				return Player.SkillID.FantasicShot;
			}
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Striker);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.Striker;
			}
		}
		
		if(mainShooterSkill == Player.SkillID.DirectShot)
		{
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Striker);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.Striker;
			}
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.FantasicShot);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.FantasicShot;
			}
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.ControlShot);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.ControlShot;
			}
		}
		
		if(mainShooterSkill == Player.SkillID.DribbleMaster)
		{
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Dribbling);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.Dribbling;
			}
		}
		
		if(mainShooterSkill == Player.SkillID.FantasicShot)
		{
			anotherSkillLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Fantasista);
			int anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.PlayMaker);
			if(anotherSkillLevel4 > anotherSkillLevel && anotherSkillLevel4 > skillLevel)
			{
				return Player.SkillID.PlayMaker;
			}
			if(FinishPatternID == 6)
			{
				anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Sprint);
				if(anotherSkillLevel4 > anotherSkillLevel && anotherSkillLevel4 > skillLevel)
				{
					return Player.SkillID.Sprint;
				}
			}
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.Fantasista;
			}
		}
		if(mainShooterSkill == Player.SkillID.Dribbling || mainShooterSkill == Player.SkillID.CutInDribble)
		{
			int anotherSkillLevel4 = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.DribbleMaster);
			if(anotherSkillLevel4 > 0)
			{
				return Player.SkillID.DribbleMaster;
			}
		}
		return Player.SkillID.NULL;
	}
	
	/// <summary>
	/// Only PunchingSave has a fallback: SuperSaving when its level is higher.
	/// </summary>
	private Player.SkillID AnotherKeeperSkill(Player.SkillID mainKeeperSkill, GoalKeeper thisKeeper)
	{
		if(mainKeeperSkill == Player.SkillID.PunchingSave)
		{
			int skillLevel = thisKeeper.GetSkillLevelByLogicID(mainKeeperSkill);
			int anotherSkillLevel = thisKeeper.GetSkillLevelByLogicID(Player.SkillID.SuperSaving);
			if(anotherSkillLevel > skillLevel)
			{
				return Player.SkillID.SuperSaving;
			}
		}
		return Player.SkillID.NULL;
	}
	#endregion
	
	#region Shared Method - CutIn Check
	/// <summary>
	/// Decides whether the flank player cuts inside, drops back or crosses. The cut-in chance is a
	/// defender duel plus the dribble ratios of the flank group plus a base rate, minus the
	/// passer's and receiver's finishing ratios, capped at SELECT_CUTIN_DRIBBLE_RATE_MAX. A duel of
	/// 10, dribble ratios of 30, a base of 20 and PinpointCross at 15 with no receiver skills give
	/// 45 in 100.
	/// </summary>
	private CutInOrRetreat SelectCutIn(FieldPlayer ballHolder, FieldPlayer receiverInCenter, FieldPlayer defenderInCenter, Side leftOrRight)
	{
		int baseSelectCutInDribbleCounter = 0; // CutInに選択する確率の基礎率
		if(FinishPatternID == 0 || FinishPatternID == 1)
		{
			baseSelectCutInDribbleCounter = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_CROSS").intValue;
		}
		else if(FinishPatternID == 2 || FinishPatternID == 3)
		{
			baseSelectCutInDribbleCounter = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_EARLY_CROSS").intValue;
		}
		
		int baseSelectRetreatCounter = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_RETREAT_BASE_RATE").intValue; // 下がる時の基礎率
		
		
		// データ格納に使う変数
		int backPlayerSkill = 0;
		int backPlayerSecondRate = 0;
		
		int passerSkillKillerPass = ballHolder.GetSkillUseRatioByLogicID(Player.SkillID.KillerPass) + ballHolder.GetSkillUseRatioByLogicID(Player.SkillID.Craque);
		int passerSkillPinCross = ballHolder.GetSkillUseRatioByLogicID(Player.SkillID.PinpointCross) + ballHolder.GetSkillUseRatioByLogicID(Player.SkillID.Craque);
		int receiverSkillDirectShot = receiverInCenter.GetSkillUseRatioByLogicID(Player.SkillID.DirectShot);
		int receiverSkillControlShot = receiverInCenter.GetSkillUseRatioByLogicID(Player.SkillID.Striker);
		int receiverSkillHeader = receiverInCenter.GetSkillUseRatioByLogicID(Player.SkillID.SuperHeader);
		int receiverSkillTargetMan = receiverInCenter.GetSkillUseRatioByLogicID(Player.SkillID.TargetMan);
		
		// Random defence share minus random agility share: defence 60 and agility 50 give anything
		// from -49 to 59.
		int toughness = UnityEngine.Random.Range(0, GetParameter(defenderInCenter, 9)) - UnityEngine.Random.Range(0, GetParameter(receiverInCenter, 6)); // ディフェンダーの守備力
		int useSkillCounter = UnityEngine.Random.Range(0, 100);
		
		if(leftOrRight == Side.Left)
		{
			backPlayerSkill = 0;
		}
		else if(leftOrRight == Side.Right)
		{
			backPlayerSkill = 1;
		}
		
		int maximumCounter = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_RATE_MAX").intValue; // この確率よりは多くカットインにいかない
		
		int cutInCounter = 0; // カットインドリブルに移る確率
		// Sums the dribble ratios of every player in the flank group, not only ballHolder's.
		foreach(int i in team.roleIndex[backPlayerSkill])
		{
			GameObject candidate = team.fieldPlayers[i];
			FieldPlayer candidateFP = candidate.GetComponent<FieldPlayer>();
			backPlayerSecondRate += candidateFP.GetSkillUseRatioByLogicID(Player.SkillID.CutInDribble) + candidateFP.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling) + candidateFP.GetSkillUseRatioByLogicID(Player.SkillID.DribbleMaster);
		}
		
		cutInCounter = toughness + backPlayerSecondRate + baseSelectCutInDribbleCounter - passerSkillPinCross - receiverSkillDirectShot - receiverSkillControlShot - receiverSkillHeader - receiverSkillTargetMan;
		if(cutInCounter > maximumCounter)
		{
			cutInCounter = maximumCounter;
		}
		
		if(useSkillCounter < cutInCounter)
		{
			return CutInOrRetreat.CutInDribble;
		}
		
		// 下がるかの判定
		if(FinishPatternID == 2 || FinishPatternID == 3)
		{
			// Early crosses never drop back.
			return CutInOrRetreat.No;
		}
		
		useSkillCounter = UnityEngine.Random.Range(0, 100);
		// The retreat check uses KillerPass and Craque in place of dribble ratios, and it has no
		// cap.
		if(useSkillCounter < toughness + passerSkillKillerPass + baseSelectRetreatCounter - passerSkillPinCross - receiverSkillDirectShot - receiverSkillControlShot - receiverSkillHeader - receiverSkillTargetMan)
		{
			return CutInOrRetreat.Retreat;
		}
		
		return CutInOrRetreat.No;
		
	}
	#endregion
	#endregion

	#region Shared Method - Skill Settings
	/// <summary>
	/// Stores the array reference; lastFactor describes its shape.
	/// </summary>
	public void SetLastFactor(float[,] lastFactor)
	{
		this.lastFactor = lastFactor;
	}
	
	/// <summary>
	/// Resets all twelve skill fields and replaces useSkillChecking with a new list. Only the
	/// set-piece entry points call it, so open-play scenes start from whatever the previous call
	/// left.
	/// </summary>
	private void ClearSkill()
	{
		initiaterUsedSkill = Player.SkillID.NULL;
		initiaterOpponentSkill = Player.SkillID.NULL;
		lastPasserUsedSkill = Player.SkillID.NULL;
		lastPasserSecondSkill = Player.SkillID.NULL;
		lastPasserOponentSkill = Player.SkillID.NULL;
		shooterUsedSkill = Player.SkillID.NULL;
		shooterSecondSkill = Player.SkillID.NULL;
		shooterThirdSkill = Player.SkillID.NULL;
		shooterOpponentSkill = Player.SkillID.NULL;
		keeperSkill = Player.SkillID.NULL;
		sideBackSkillInCutInShotScene = Player.SkillID.NULL;
		sideBackSecondSprint = Player.SkillID.NULL;
		
		useSkillChecking = new System.Collections.Generic.List<string>();
		for(int i = 0; i < 12; i++)
		{
			useSkillChecking.Add("-1,-1,-1,-1");
		}
	}
	#endregion

	#region Enums
	public enum AttackingProcess
	{
		Start	  = 0,
		Initiate  = 1,
		Attacking = 2,
		LastPass  = 3,
		Receiving = 4,
		Shot	  = 5,
		Failed	  = 6,
	}
	
	/// <summary>
	/// Returned by SelectCutIn: No keeps the cross, and the other two hand the scene over.
	/// </summary>
	private enum CutInOrRetreat
	{
		No           = 0,
		CutInDribble = 1,
		Retreat      = 2,
	}
	
	/// <summary>
	/// Values written to LevelOfSuccess and result_PK.
	/// </summary>
	public enum Result
	{
		InitiateFailed      = 0,
		AssistFailed        = 1,
		KeeperCaughtLastPass= 2,
		ShotFailed          = 3,
		ShotSaved           = 4,
		Goaled              = 5,
		Fauled              = 6,
		Offside             = 7,
  	}
	
	/// <summary>
	/// Left and Right choose mirrored role groups and opponents in the scene methods.
	/// </summary>
	public enum Side
	{
		Left	= 0,
		Right	= 1,
		Center	= 2,
	}
	
	/// <summary>
	/// Values 0 to 11 also index the columns of lastFactor; the last two members reuse
	/// Formation.FinishPattern numbers so they can be compared with FinishPatternID.
	/// </summary>
	public enum ShotType
	{
		Kick		= 0,
		Head		= 1,
		DiveToCross = 2,
		DivingHead  = 3,
		DirectShot  = 4,
		ControlShot = 5,
		Counter     = 6, // Counter Attack
		KickOrHead  = 7,
		FreeKick    = 8, // Free kick
		PK          = 9, // PK
		OneOnOne	= 10,// 1on1
		ShortRangeFK  = 11,
		FREE_KICK   = (int)Formation.FinishPattern.L_FreeKick,  // FinishPatternID と比べる
		PENALTY_KICK = (int)Formation.FinishPattern.PenaltyKick,
	}
	
	// カットシーンの攻撃パターン (FinishPatternID, Formation.FinishPattern と同じ番号)
	public enum Results
	{
		L_TO_C_FORWARD_CROSS = (int)Formation.FinishPattern.LtoC_Cross, L_TO_C_MIDDLE_CROSS = (int)Formation.FinishPattern.RtoC_Cross,
		L_TO_C_FORWARD_EARLY_CROSS = (int)Formation.FinishPattern.LtoC_EarlyCross, L_TO_C_MIDDLE_EARLY_CROSS = (int)Formation.FinishPattern.RtoC_EarlyCross,
		L_TO_L_SHORT_PASS = (int)Formation.FinishPattern.LtoL_ShortPass, L_TO_L_POST_PLAY_SHORT_PASS = (int)Formation.FinishPattern.RtoR_ShortPass,
		C_TO_C_COUNTER = (int)Formation.FinishPattern.CtoC_Counter, C_TO_C_THROUGH = (int)Formation.FinishPattern.CtoC_Through,
		C_TO_C_ONETWO = (int)Formation.FinishPattern.CtoL_OneTwo, C_TO_L_ONETWO = (int)Formation.FinishPattern.CtoR_OneTwo,
		C_TO_C_POSTPLAY = (int)Formation.FinishPattern.CtoC_PostPlay, C_TO_C_DRIBBLE = (int)Formation.FinishPattern.CtoC_Dribble,
		C_TO_C_MIDDLE = (int)Formation.FinishPattern.MiddleShot, CORNER_KICK = (int)Formation.FinishPattern.L_CornerKick, CORNER_KICK_2 = (int)Formation.FinishPattern.R_CornerKick,
		C_TO_L_POST_PLAY_TIP = (int)Formation.FinishPattern.CtoL_PostPlay, C_TO_L_POST_PLAY = (int)Formation.FinishPattern.CtoR_PostPlay,
		L_TO_C_MIDDLE_LEFT_CUTIN = (int)Formation.FinishPattern.LtoC_CutInShot, L_TO_C_MIDDLE_RIGHT_CUTIN = (int)Formation.FinishPattern.RtoC_CutInShot,
		L_TO_L_SIDE_FORWARD_BACK_ATTACK = (int)Formation.FinishPattern.LtoL_SideBackAttack, L_TO_L_SIDE_BACK_BACK_ATTACK = (int)Formation.FinishPattern.RtoR_SideBackAttack,
		FOUL = (int)Formation.FinishPattern.L_FreeKick, PENALTY_KICK = (int)Formation.FinishPattern.PenaltyKick,
		L_TO_C_BACK_FORWARD_CROSS = (int)Formation.FinishPattern.LtoC_Cross_backpass, L_TO_C_BACK_MIDDLE_CROSS = (int)Formation.FinishPattern.RtoC_Cross_backpass,
		L_TO_C_MIDDLE_FORWARD_CUTIN = (int)Formation.FinishPattern.LtoC_CutInDribble, L_TO_C_MIDDLE_DRIBBLE_SHOOT = (int)Formation.FinishPattern.RtoC_CutInDribble,
		FOUL_NEAR_P_AREA = (int)Formation.FinishPattern.ShortRangeFK,
	}
	#endregion
}
