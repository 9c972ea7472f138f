/*
 * Keeps one match's outcome in static fields that persist across scenes: lineups, scores per half
 * and in total, scorers and goal times, and before-and-after snapshots of user and footballer data
 * for level-up reports. ResetThemAll returns these to defaults before a new match, and GetResult
 * turns the two totals into win, draw or loss. Each goal should update a score field and also call
 * PlayerGold or OpposingGold, so that ScoreChecksum can compare the score with two independent
 * counts. ReportLevelUp builds a report list from the snapshots and runs it with a caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;


public class GameResult : MonoBehaviour
{
	public static string[] playerTeamMembers = new string[ 16 ];
	
	public static float[] playerTeamRatings = new float[ 16 ];
	
	public static string opponentName;
	public static int opponentEmblemID;
	
	public static int playerTeamScoreHalf = 0;
	public static int opposingTeamScoreHalf = 0;
	public static int playerTeamScore = 0;
	public static int opposingTeamScore = 0;
	/// <summary>
	/// Five FinishPattern slots per half; ResetThemAll replaces both arrays with empty ones.
	/// </summary>
	public static FinishPattern[] FirstHalfResults = new FinishPattern[ 5 ];
	public static FinishPattern[] SecondHalfResults = new FinishPattern[ 5 ];
	
	public static int playerTeamScoreInCutScenes = 0;
	public static int opposingTeamScoreInCutScenes = 0;
	
	public static string[] playerTeamsScoreres = new string[ 10 ];
	public static string[] opposingTeamsScoreres = new string[ 10 ];
	public static int[] playerTeamScoredTime = new int[ 10 ];
	public static int[] opposingTeamScoredTime = new int[ 10 ];
	
	public static long user_scorer_footballer_id = 0;
	public static string user_scorer_footballer_name;
	public static long opponent_scorer_footballer_id = 0;
	public static string opponent_scorer_footballer_name;

	public static List<long> playerTeamsScoreresList = new List<long>();
	public static List<long> opposingTeamsScoreresList = new List<long>();

	// レベルアップ関連
	public static bool getNewFormation = false;
	public static int newFormationId;
	public static UserData oldUserData;
	public static UserData newUserData;
	/// <summary>
	/// Keyed by a long id; ReportLevelUp hands both dictionaries to AutoAddFootballerLevelUp, and
	/// ResetThemAll sets them to empty dictionaries rather than null.
	/// </summary>
	public static Dictionary<long, OwnedFootballerData> oldOwnedFootballerData;
	public static Dictionary<long, OwnedFootballerData> newOwnedFootballerData;
	
	// 試合結果
	public static Result result;
	/// <summary>
	/// The three comparisons in GetResult cover every pair of ints, so NULL comes only from
	/// ResetThemAll and means no result is stored yet.
	/// </summary>
	public enum Result
	{
		NULL,
		WIN,
		Draw,
		Loss
	}

	public static bool isGameFinished = false;
	
	public static bool isVictory = false;
	
	/// <summary>
	/// When true, ReportLevelUp adds no entries but still starts the report with its lambda.
	/// </summary>
	public static bool isCupNotOpen = false;
	
	private static Dictionary< string, int > rt;
	
	private static Dictionary< string, int > ru;
	
	/// <summary>
	/// 36 characters; a character's position here is read as a goal count by GetPlayerScoreB and
	/// GetOpposingScoreB.
	/// </summary>
	private static string randomText = "EAKBCPSDTFUNMGYHZIJLOQRVWX1234567890";
	
	/// <summary>
	/// One character is appended per PlayerGold call, so its length counts those calls since the
	/// last reset.
	/// </summary>
	private static string playerFraction = string.Empty;
	
	private static string opposingFraction = string.Empty;
	
	/// <summary>
	/// First character tracks player goals and second tracks opponent goals, each as a position in
	/// randomText; 'E' is randomText's first character, so "EE" means 0-0.
	/// </summary>
	private static string checksum = "EE";
	
	/// <summary>
	/// opponentName, opponentEmblemID, newFormationId and the scorer names are not touched here and
	/// keep their last values.
	/// </summary>
	public static void ResetThemAll()
	{
		playerTeamMembers = new string[ 16 ];
		playerTeamRatings = new float[ 16 ];

		playerTeamScoreHalf = 0;
		opposingTeamScoreHalf = 0;
		playerTeamScore = 0;
		opposingTeamScore = 0;
		playerTeamScoreInCutScenes = 0;
		opposingTeamScoreInCutScenes = 0;

		FirstHalfResults = new FinishPattern[ 5 ];
		SecondHalfResults = new FinishPattern[ 5 ];
		playerTeamsScoreres = new string[ 10 ];
		opposingTeamsScoreres = new string[ 10 ];
		
		playerTeamScoredTime = new int[ 10 ];
		opposingTeamScoredTime = new int[ 10 ];

		user_scorer_footballer_id = 0;
		opponent_scorer_footballer_id = 0;

		playerTeamsScoreresList.Clear();
		opposingTeamsScoreresList.Clear();

		result = Result.NULL;

		// レベルアップ
		getNewFormation = false;
		oldUserData = null;
		newUserData = null;
		oldOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
		newOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();

		isGameFinished = false;
		isVictory = false;
		isCupNotOpen = false;
		
		// Cleared together with the scores so that ScoreChecksum agrees again at 0-0.
		playerFraction = string.Empty;
		opposingFraction = string.Empty;
		checksum = "EE";
	}
	
	/// <summary>
	/// For example, 2-1 gives WIN and 1-1 gives Draw.
	/// </summary>
	public static Result GetResult()
	{
		if( playerTeamScore > opposingTeamScore )
		{
			return Result.WIN;
		}
		else if( playerTeamScore == opposingTeamScore )
		{
			return Result.Draw;
		}
		else if( playerTeamScore < opposingTeamScore )
		{
			return Result.Loss;
		}
	
		return Result.NULL;
	}
	
	// FinishPatternが残ってたら削除
	public static bool DestroyFinishPatternObjects()
	{
		// Unity returns only active FinishPattern components, so inactive ones are not destroyed.
		FinishPattern[] finishs = FindObjectsOfType( typeof( FinishPattern ) ) as FinishPattern[];
		
		foreach( FinishPattern f in finishs )
		{
			Destroy( f.gameObject );
		}
		
		return true;
	}
	
	public static void DestroyMotion() {
		PlayerAvatar.AvatarController.DestroyMotion ();
	}

	public delegate void CallbackReportLevelUp();

	/// <summary>
	/// Entries are added in this order: new formation, league up, club level, home stadium level,
	/// then footballer levels.
	/// </summary>
	public static void ReportLevelUp( CallbackReportLevelUp callback = null )
	{
		LevelUpReportList report_list = new LevelUpReportList();

		if( ! isCupNotOpen )
		{
			// 新しいフォーメーション獲得
			if (getNewFormation)
			{
				report_list.Add(LevelUpReportData.CreateFormationGet(newFormationId));
			}

			// リーグアップ
			report_list.AutoAddLeagueUp( oldUserData, newUserData );
			// クラブアップ
			report_list.AutoAddClubLevelUp ( oldUserData, newUserData );

			// 本拠地スタジアムレベルアップ
			report_list.AutoAddHomeTownStadiumLevelUp( oldUserData, newUserData );

			// 選手レベルアップ
			report_list.AutoAddFootballerLevelUp ( oldOwnedFootballerData, newOwnedFootballerData);
		}

		report_list.StartReport( () =>
								{
									// コールバック通知
									if( callback != null ) {
										callback();
									}

									if( Application.loadedLevelName == "League" ) {
									}
									else if( Application.loadedLevelName == "Training" )
									{
										// After the report, only the Training scene takes an extra
										// step, ending this tutorial state; callback runs first in
										// every scene.
										TutorialManager.EndTutorialStateEasy( TutorialState.TRAINING_MATCH_PUSH_BUTTON_START );
									}
									else if( Application.loadedLevelName == "RepresentationGame" )
									{
									}
								} );
	}

	/// <summary>
	/// False when either snapshot is null, for example right after ResetThemAll; otherwise only
	/// league_id is compared.
	/// </summary>
	public static bool IsLeagueRankUp() {
		if( oldUserData == null || newUserData == null ) {
			return false;
		}
		return oldUserData.league_id != newUserData.league_id;
	}

	public static void PlayerGold()
	{
		// The int overload of Random.Range excludes its maximum and returns 1 to 35, so the index
		// runs from 0 to 34; only the length matters.
		playerFraction += randomText[ UnityEngine.Random.Range( 1, randomText.Length ) - 1 ];
		int checkIndex = randomText.IndexOf( checksum[ 0 ] ) + 1;
		// Moves the first checksum character one place along randomText; from "EE" the first call
		// puts randomText[1] in front, so GetPlayerScoreB becomes 1.
		checksum = String.Format( "{0}{1}", randomText[ checkIndex ], checksum[ 1 ] );
	}
	
	public static void OpposingGold()
	{
		opposingFraction += randomText[ UnityEngine.Random.Range( 1, randomText.Length ) - 1 ];
		int checkIndex = randomText.IndexOf( checksum[ 1 ] ) + 1;
		// Same step as PlayerGold, but on the second checksum character and the opponent's
		// fraction string.
		checksum = String.Format( "{0}{1}", checksum[ 0 ], randomText[ checkIndex ] );
	}
	
	/// <summary>
	/// For each side, three counts must match: the score field, the fraction length and the
	/// checksum position. After two PlayerGold calls with playerTeamScore at 2, all give 2; setting
	/// playerTeamScore to 3 without a third call returns false.
	/// </summary>
	public static bool ScoreChecksum()
	{
		if( playerTeamScore != playerFraction.Length ||
		    opposingTeamScore != opposingFraction.Length ||
		    playerTeamScore != GetPlayerScoreB() ||
		    opposingTeamScore != GetOpposingScoreB() ||
		    playerFraction.Length != GetPlayerScoreB() ||
		    opposingFraction.Length != GetOpposingScoreB() )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The A methods count appended characters, and the B methods read positions from checksum.
	/// </summary>
	public static int GetPlayerScoreA()
	{	
		return playerFraction.Length;
	}
	
	public static int GetOpposingScoreA()
	{
		return opposingFraction.Length;
	}
	
	public static int GetPlayerScoreB()
	{
		// Position of the first checksum character in randomText, 0 after a reset.
		return randomText.IndexOf( checksum[ 0 ] );
	}
	
	public static int GetOpposingScoreB()
	{
		return randomText.IndexOf( checksum[ 1 ] );
	}
}
