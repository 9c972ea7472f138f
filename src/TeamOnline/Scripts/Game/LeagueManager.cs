/*
 * Drives the league lobby screen: it loads the player's league standing, picks an opponent, fills
 * the labels, meter and emblems, and starts an official league match. Awake prepares data tables
 * and layout, then either spawns the result screen or shows the panel. The Start coroutine waits
 * for resultScreenIsOpen to clear, then runs UpdateTheLeagueInformation, which calls
 * GetUserLeagueData to read standings from GameStateManager and the league tables. That step
 * fetches a user opponent over the network or an NPC from the league's NPC list. The opponent
 * fields it sets are shared state read later by the labels, GetStadiumID and GoToLockerRoom, while
 * Update refreshes the match-point display every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeagueManager : MonoBehaviour
{
	public UIPanelManager leaguePanel;
	public OpponentData opponent;
	public UserData opposingUser;
	public TeamData opposingTeamData;
	
	NpcClubData npcOpponent;
	OpponentType opponentType;
	
	/// <summary>
	/// Match points the next league match consumes, read from the league table; shown as a
	/// deduction and passed to CostProcess when the match is started.
	/// </summary>
	int gameCost;
	
	int leagueID;
	int winCount;
	int lostCount;
	int drawCount;
	int gamePoints;
	int neededGamePoints;
	int neededWins;
	int neededUserMatchCount;
	bool isThisUserMatch;
	
	/// <summary>
	/// Set by the opponent-list callback when the league has no other users; GetOpposingUser then
	/// falls back to a random NPC and clears it again.
	/// </summary>
	bool noUser;
	/// <summary>
	/// Once a random NPC has been chosen, later NPC turns in GetUserLeagueData keep it instead of
	/// loading the scheduled NPC.
	/// </summary>
	bool opposingNPCisSet;
	int opposingTeamEmbremID;
	/// <summary>
	/// Raised by the stats callback; WaitingForStatsLoaded polls it to know the opponent's record
	/// has arrived.
	/// </summary>
	bool gotOpposingUserData;	
	int opposingTeamWinCount;
	int opposingTeamLostCount;
	int opposingTeamDrawCount;
	
	int npc_formation_id;	// リーグ内NPCは固定
	
    string opponentName;
    string leagueName;
	string nextLeagueName;
    string m_playerNickName;
	string m_opponentNickName;
	
	// ---unity
	public GameObject playerEmblem;
	public GameObject emblemImageView;
	
	public Label leagueNameLabel;
	public Label nextLeagueNameLabel; 
	public Label playerTeamName;	// clubname
	public Label opponentNameLabel; // clubname
    public Label playerTitleLabel;  // person name ( not club name )
    public Label opponentTitleLabel;// person name ( not club name )
    public Label playerClubLevel;
    public Label opponentClubLevel;
	
    public NumberRenderer neededGamePointsR;
    public NumberRenderer gamePointsR;
    public NumberRenderer neededWinsR;
    public NumberRenderer winCountR;
    public NumberRenderer lostCountR;
    public NumberRenderer drawCountR;
    public NumberRenderer matchCountR;
    public NumberRenderer opponentWins;
    public NumberRenderer opponentLosts;
    public NumberRenderer opponentDraws;
    public NumberRenderer opponentMatchCount;
	
	public Label promotion;
	public Label win;
	public Label opponentWin;
	public Label lost;
	public Label opponentLost;
	public Label draw;
	public Label opponentDraw;
	public Label needs;
	public Label games;
	public Label opponentGames;
	public Label gamePts;
	public Label win2;
	
	public LabelButton startButton;
	
	public GameObject theGame;
	public GameObject resultScreen;
	
	//--- Labels
	public Label neededGameCost;    // 試合に必要なMatchPoint（表示用）
	public Label currentGameCost;   // 現在のMatchPoint
	public Label maxGameCost;       // 現在の最大MatchPoint
	public Label afterGameCost;     // 試合後のMatchPoint（表示用）
	public Label labelNeededGameCost;
	public Label labelCurrentGameCost;
	public Label labelAfterGameCost;
	public Label labelCanNotMatch;  // 現在のMatchPointでは試合が行えない
	
	string userClubName;
        int playerLevel;
        int opponentLevel;
	
	public PackedSprite meterBlue;
    /// <summary>
    /// Copy of GameResult.isGameFinished taken in Awake; when true, Start skips the first-time
    /// league help.
    /// </summary>
    bool isStartResultScreen;
    /// <summary>
    /// Starts true in Awake so GoToLockerRoom ignores presses until Start has finished, and is
    /// raised again while a press is being handled.
    /// </summary>
    bool isPushButton;
	
	/// <summary>
	/// 新キャラ→プレイヤー・対戦相手の名前欄
	/// </summary>
	public GameObject textFrameL;
	public GameObject textFrameR;
	public GameObject statusL;
	public GameObject statusR;
	public GameObject culbLevelTextL;
	public GameObject culbLevelTextR;
	
	bool isLegendOn;
	
	/// <summary>
	/// Defaults to true so the Start coroutine waits for the result screen; Awake clears it when no
	/// game has just finished, otherwise Start keeps waiting until it turns false.
	/// </summary>
	public bool resultScreenIsOpen = true;

    void Awake()
	{
		isPushButton = true;
		//ステータスバー消します。
		GameStateManager.SetUseFullScreen(false);
		// The NPC match and award tables are loaded only when empty; OnDestroy resets them when
		// this screen goes away.
		if(DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Count == 0)
			DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Instance.Load();
		
		if(DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.Count == 0)
			DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.Instance.Load();	
				
        // Every FinishPattern object present in the scene is destroyed before the screen is set
        // up.
        FinishPattern[] fpsoObjects = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
        foreach (FinishPattern fpso in fpsoObjects)
            Destroy(fpso.gameObject);
		
        isStartResultScreen = GameResult.isGameFinished;
        // After a finished game the result screen is spawned at z 500 and resultScreenIsOpen stays
        // true; otherwise the flag is cleared and the league panel is brought in at once.
        if (GameResult.isGameFinished)
            Instantiate(resultScreen, new Vector3(0, 0, 500), Quaternion.identity);
		else
		{
			resultScreenIsOpen = false;
			leaguePanel.BringInImmediate(0);
		}
       
		win.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
		opponentWin.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
		lost.text = TextDataManager.Change("C_LEAGUE_LABEL_LOST");
		opponentLost.text = TextDataManager.Change("C_LEAGUE_LABEL_LOST");
		draw.text = TextDataManager.Change("C_LEAGUE_LABEL_DRAW");
		opponentDraw.text = TextDataManager.Change("C_LEAGUE_LABEL_DRAW");
		games.text = TextDataManager.Change("C_LEAGUE_LABEL_GAMES");
		opponentGames.text = TextDataManager.Change("C_LEAGUE_LABEL_GAMES");
		win2.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
		
		UserData user = GameStateManager.UserData.Value;
		userClubName = user.club_name;
		playerLevel = user.level;

		EmblemData emblem = EmblemDataManager.Get(user.emblem_id);
		playerEmblem.renderer.material.mainTexture = emblem.LoadIcon();
	
		TutorialManager ptm = TutorialManager.GetInstance();
		if(ptm != null)
			ptm.prefabImageScreen.gameObject.SetActive(false);
		
		CameraUtility.setupCamera();

		// With LEGEND_ONOFF equal to 1 the nickname labels are shown and the club name, level and
		// status parts are moved to make room; the choice is kept in isLegendOn for the nickname
		// logic.
		if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
		{
			playerTitleLabel.gameObject.SetActive(true);
		    opponentTitleLabel.gameObject.SetActive(true);
            playerClubLevel.gameObject.transform.localPosition = new Vector3(91.0f, -12.0f, -1.0f);
            playerTeamName.gameObject.transform.localPosition = new Vector3(42.0f, 43.0f, -1.0f);
            statusL.transform.localPosition = new Vector3(60.0f, -40.0f, -1.0f);
			culbLevelTextL.transform.localPosition = new Vector3(19.0f, -12.0f, -1.0f);
            opponentClubLevel.gameObject.transform.localPosition = new Vector3(69.0f, -12.0f, -1.0f);
            opponentNameLabel.gameObject.transform.localPosition = new Vector3(20.0f, 43.0f, -1.0f);
			statusR.transform.localPosition = new Vector3(60.0f, -40.0f, -1.0f);
			culbLevelTextR.transform.localPosition = new Vector3(-3.0f, -12.0f, -1.0f);
			
			isLegendOn = true;
		}
		else
		{
            playerTitleLabel.gameObject.SetActive(false);
		    opponentTitleLabel.gameObject.SetActive(false);
            playerClubLevel.gameObject.transform.localPosition = new Vector3(91.0f, 1.0f, -1.0f);
            playerTeamName.gameObject.transform.localPosition = new Vector3(42.0f, 26.0f, -1.0f);
            statusL.transform.localPosition = new Vector3(60.0f, -23.0f, -1.0f);
            culbLevelTextL.transform.localPosition = new Vector3(19.0f, 0.0f, -1.0f);	
			opponentClubLevel.gameObject.transform.localPosition = new Vector3(69.0f, 1.0f, -1.0f);
            opponentNameLabel.gameObject.transform.localPosition = new Vector3(20.0f, 26.0f, -1.0f);
			statusR.transform.localPosition = new Vector3(60.0f, -23.0f, -1.0f);
            culbLevelTextR.transform.localPosition = new Vector3(-3.0f, 0.0f, -1.0f);
			
			isLegendOn = false;
		}
		
		
		// null は LegendTextDataManager.Changeとなる、
		// 空（""）の場合は空判定ができるように空文字送りに設定
		if(isLegendOn)
		{
		    m_playerNickName = (string.IsNullOrEmpty(user.nickname) ?
						   LegendTextDataManager.Change("DEFAULT_NICKNAME") :
						   user.nickname);
		}
		else
		{
			// 空文字を渡す
		    m_playerNickName = string.Empty;
		}
	}
	
	public void OnDestroy()
	{
		Debug.Log("OnDestroy");
		if(DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.IsExistInstance)
			DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Instance.Reset();
		
		if(DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.IsExistInstance)
			DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.Instance.Reset();
	}
	
	IEnumerator Start(){
		// Order matters: opponent data and labels are filled only after the result screen has
		// closed, and the button lock is released last.
		yield return StartCoroutine(WaitingForTheScreenClosed());
		
		yield return StartCoroutine(UpdateTheLeagueInformation());
		
		if(!isStartResultScreen) 
		{
			TutorialManager tm = TutorialManager.GetInstance();	
			// チュートリアルマネージャが終了チュートリアルの場合だけ（初回）のみ
			if (tm != null) {
				UserData user = GameStateManager.UserData.Value;
				// The league help appears once, only after the tutorial is complete and while the
				// League help flag is unset; the flag is set before the optional first-match image
				// runs.
				if (user.tutorial == TutorialState.COMPLETION && user.IsHelp (HelpFlag.League) == false) {
					user.SetHelp (HelpFlag.League, true);

                    if( DataBase.ManagerBase<GameConstantDataManager,GameConstantData>
                            .Get( "SHOW_IMAGE_AFTER_1ST_MATCH" )
                            .intValue == 1 ) tm.TutorialProc_FirstMatch ();
				}
			}
			
		}
		yield return false;
		isPushButton = false;
		
	}
	
	void Update()
	{
		UpdateTheCost ();
	}
	
	/// <summary>
	/// Polls once per frame until resultScreenIsOpen becomes false.
	/// </summary>
	IEnumerator WaitingForTheScreenClosed()
	{
		while(resultScreenIsOpen)
			yield return null;
		
		yield return true;
	}
	
	public IEnumerator GetUserLeagueData()
	{
		leagueID = GetLeagueID();
		leagueName = GetLeagueName(leagueID);
		nextLeagueName = GetNextLeagueName(leagueID);
		winCount = GetWinCount(leagueID);
		lostCount = GetLostCount(leagueID);
		drawCount = GetDrawCount(leagueID);
		neededUserMatchCount = GetUserMatchCount(leagueID);
		neededGamePoints = GetNeededGamePoints(leagueID);
		gameCost = GetCost(leagueID);
		opponentType = JudgeOpponentType();
		// Three points per win and one per draw; for example 4 wins and 2 draws give 14 points.
		gamePoints = (winCount * 3 + drawCount * 1);

        SetMeter(gamePoints, neededGamePoints);

		//---相手のデータを取ってくる
		switch(opponentType) {
		case OpponentType.UserTeam:
			yield return StartCoroutine(GetOpposingUser());
			break;
		case OpponentType.NpcTeam:
			// Skipped when a random NPC has already been chosen, so that pick stays in place.
			if(opposingNPCisSet == false)
				yield return StartCoroutine(GetOpposingNPC(leagueID));
			break;
		}
		yield return true;
	}

    /// <summary>
    /// Scales the blue meter's width to the share of needed points, capped at full, and moves it
    /// left by half the width it lost. Example: 15 of 30 points gives rate 0.5, width 128 and x =
    /// -287 - (256 - 128) / 2 = -351, plus the parent's x.
    /// </summary>
    private void SetMeter(int _gamePoint, int _needGamePoint)
    {
		//--- メーター実幅
		// マテリアル側で指定しておく
		float meter_originpos = 256f;
	
		// 伸びる高さ
		float meter_height = 28f;
		
		// 左端
		float point_left = -287f;
	
		// 現在量算出
		float now_rate = (float)_gamePoint / (float)_needGamePoint;
		
		// 最大値での制限
		if(now_rate > 1.0f)
			now_rate = 1.0f;
		
		// 伸縮後の大きさ
		float set_x = meter_originpos * now_rate;
		
		// 伸縮後の位置（左へずらす）
		float after_x = point_left - ((meter_originpos - set_x) / 2);
		
		// 描画形状に対して表示位置の調整
		#region パーツの原点座標に対しての調整
		after_x += meterBlue.gameObject.transform.parent.transform.position.x;
		#endregion
        
		meterBlue.SetSize(set_x, meter_height);
		meterBlue.gameObject.transform.position = new Vector3(after_x, meterBlue.gameObject.transform.position.y, meterBlue.gameObject.transform.position.z);
	}
	
	IEnumerator GetOpposingUser()
	{
		// The request is answered asynchronously; its callback fills the opponent fields, and the
		// wait below ends once it stores a nonzero level or sets noUser.
		new Network.MessageGetLeagueMatchOpponents((Network.Message message)=> {
			if(!message.IsSuccess) return false;
			
			opponentLevel = 0;
			
			Network.MessageGetLeagueMatchOpponents tmp = (Network.MessageGetLeagueMatchOpponents)message;
			int cnt = tmp.Opponents.Count;
			int nth = 0;
			if(cnt > 0)
			{
				// Random.Range with int arguments excludes the upper bound, so any of the cnt
				// opponents can be picked.
				nth = UnityEngine.Random.Range(nth, cnt);
				opponent = tmp.Opponents[nth];
				Debug.Log(opponent);
				Debug.Log(opponent.user.club_name);
				opposingUser = opponent.user;
				opposingTeamData = opponent.user_team;
				opponentName = opposingUser.club_name;
				
				// null は LegendTextDataManager.Changeとなる、
				// 空（""）の場合は空判定ができるように空文字送りに設定
				if(isLegendOn)
				{
				    m_opponentNickName = ((string.IsNullOrEmpty(opposingUser.nickname)) ?
								    LegendTextDataManager.Change("DEFAULT_NICKNAME") :
								    opposingUser.nickname);
				}
				else
				{
					// 空文字を渡す
				    m_opponentNickName = string.Empty;
				}
				
				opposingTeamEmbremID = opposingUser.emblem_id;
				opponentLevel = opposingUser.level;
			}
			else
			{
				noUser = true;
			    Debug.LogWarning("There Is No Opposing User In This League!!");

			}
			return true;
		}).Send();
	
		yield return StartCoroutine( WaitingForUserLoaded () );
		
		// With no user opponent the match becomes an NPC match against a random team of the
		// league, and noUser is cleared for the next search.
		if(noUser)
		{
			opponentType = OpponentType.NpcTeam;
			noUser = false;
			yield return StartCoroutine( GetRandomNPC ( leagueID ));
		}
		else
		{
			yield return StartCoroutine(GetOpponentStats());
		}
		
		yield return true;
	}
	
	IEnumerator WaitingForUserLoaded()
	{
		while(opponentLevel == 0 && !noUser)
			yield return null;
		
		yield return true;	
	}
	
	IEnumerator GetOpponentStats()
	{
		new Network.MessageGetLeagueMatchStatsOfUsers((Network.Message anotherMessage) => {
			if(!anotherMessage.IsSuccess) return false;
			
			Network.MessageGetLeagueMatchStatsOfUsers tmp =
				(Network.MessageGetLeagueMatchStatsOfUsers)anotherMessage;
			
			// Only the first entry of States is read, keyed by the current league ID.
			Dictionary<int, LeagueMatchState> stat = tmp.States[0];
			LeagueMatchState state = stat[leagueID];
			
			opposingTeamWinCount = state.win_cnt;
			opposingTeamLostCount = state.lose_cnt;
			opposingTeamDrawCount = state.draw_cnt;
			
			gotOpposingUserData = true;
			
			return true;
		}, opposingUser.id).Send();
		yield return StartCoroutine( WaitingForStatsLoaded() );
		
		yield return true;
	}
	
	IEnumerator WaitingForStatsLoaded()
	{
		while(!gotOpposingUserData)
			yield return null;
		
		yield return true;
	}
	
	IEnumerator GetOpposingNPC(int leagueID)
	{
		LeagueNpcMatchData[] leagueData =
			LeagueNpcMatchDataManager.MakeList(leagueID);
		Debug.Log("This League has " + leagueData.Length + " NPC Teams.");
		
		int pastMatchCount = winCount + lostCount + drawCount;
		
		int nth;
		if(pastMatchCount == 0)
			nth = 0;
		else
		{
			// The scheduled NPC advances once per block of neededUserMatchCount + 1 matches and
			// wraps around the list. Example: with 3 user matches and 5 NPCs, 8 past matches give
			// nth 2, and 24 give 6 % 5 = 1.
			nth = pastMatchCount / (neededUserMatchCount + 1);
			if(nth >= leagueData.Length)
				nth %= leagueData.Length;
		}
		
		int opponentID = leagueData[nth].npc_club_id;
		Debug.Log(opponentID);
		// The formation comes from the league NPC row and is used when the NPC team is built in
		// GoToLockerRoom.
		npc_formation_id = leagueData[nth].formation_id;
		npcOpponent = NpcClubDataManager.Get(opponentID);
		
		opponentName = npcOpponent.name;
		
        if (isLegendOn)
            m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
        else
            m_opponentNickName = string.Empty;
		
		opposingTeamEmbremID = npcOpponent.emblem_id;
		opponentLevel = npcOpponent.level;
		
		yield return true;
	}
	
	IEnumerator GetRandomNPC(int leagueID)
	{
		Debug.LogWarning("Random NPC Team comes.");
		
		LeagueNpcMatchData[] leagueData =
			LeagueNpcMatchDataManager.MakeList(leagueID);
		Debug.Log("This League has " + leagueData.Length + " NPC Teams.");
		
		int npcCnt = leagueData.Length;
		int nth;	
		// Any NPC in the league list can be chosen, since the int upper bound is exclusive.
		nth = UnityEngine.Random.Range(0, npcCnt);
		
		int opponentID = leagueData[nth].npc_club_id;
		
		Debug.Log(opponentID);
		npc_formation_id = leagueData[nth].formation_id;
		npcOpponent = NpcClubDataManager.Get(opponentID);
		
		opponentName = npcOpponent.name;
		
        if (isLegendOn)
            m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
        else
            m_opponentNickName = string.Empty;
		
		opposingTeamEmbremID = npcOpponent.emblem_id;
		opponentLevel = npcOpponent.level;
		
		opposingNPCisSet = true;
		
		yield return true;
	}
		
	public IEnumerator UpdateTheLeagueInformation()
	{
		yield return StartCoroutine(GetUserLeagueData());
		Debug.Log("UpdateTheInformation");
	
		leagueNameLabel.text = leagueName;
		
		nextLeagueNameLabel.text = nextLeagueName;
	
		opponentNameLabel.text = opponentName;
		opponentTitleLabel.text = m_opponentNickName;
		
		playerTeamName.text = userClubName;
		playerTitleLabel.text = m_playerNickName;
		
		playerClubLevel.text = playerLevel.ToString();
		
		opponentClubLevel.text = opponentLevel.ToString();
		
		// neededWins is the remaining points divided by 3, rounded up; for example 30 needed and
		// 14 earned leaves 16, giving 6 wins. A negative neededGamePoints gives -1, and both
		// fields then show a dash.
		if(neededGamePoints >= 0)
		{
			if(((neededGamePoints - gamePoints) % 3) == 0)
				neededWins = (neededGamePoints - gamePoints) / 3;
			else
				neededWins = ((neededGamePoints - gamePoints) / 3) + 1;
		}	
		else
			neededWins = -1;
		
		gamePointsR.UpdateTheNumber(gamePoints);
		
		if(neededGamePoints < 0)
		{
			neededGamePointsR.SetText("-");
		}	
		else
		{
			neededGamePointsR.UpdateTheNumber(neededGamePoints);
		}
		
		if(neededWins < 0)
		{
			neededWinsR.SetText("-");
		}		
		else
		{
			neededWinsR.UpdateTheNumber(neededWins);
		}		
		
		winCountR.UpdateTheNumber(winCount);
		lostCountR.UpdateTheNumber(lostCount);
		drawCountR.UpdateTheNumber(drawCount);
		matchCountR.UpdateTheNumber(winCount + drawCount + lostCount);
		
		// The cost is shown as a deduction; a cost of 5 reads "- 5".
		neededGameCost.text = "- " + gameCost.ToString();
		
		// Only user opponents have their record filled in; NPC opponents leave these counters
		// untouched.
		if(opponentType == OpponentType.UserTeam){
			opponentWins.UpdateTheNumber(opposingTeamWinCount);
			opponentLosts.UpdateTheNumber(opposingTeamLostCount);
			opponentDraws.UpdateTheNumber(opposingTeamDrawCount);
			opponentMatchCount.UpdateTheNumber(opposingTeamWinCount
					    		+ opposingTeamLostCount
					    		+ opposingTeamDrawCount);
		}
		
		// The emblem ID was set by whichever branch chose the opponent, user or NPC.
		EmblemData emblemData = EmblemDataManager.Get(opposingTeamEmbremID);
		emblemImageView.renderer.material.mainTexture = emblemData.LoadIcon();
		
		yield return true;
	}

	/// <summary>
	/// Starts the official league match: pays the match cost, builds a TheGame with league rewards,
	/// venue and opponent team, then loads the Blank scene.
	/// </summary>
	public void GoToLockerRoom()
	{
		// 連打防止
		if(isPushButton)
			return;

		// ボタン押下通知
		isPushButton = true;

		// If the cost cannot be paid, the lock is released so the player can press again.
		if(!CostProcess.StartProcess( CostProcess.CostType.Match, gameCost ))
		{
			isPushButton = false;
			return;
		}
		
		// The game object receives its cost, match type, venue and league rewards before the
		// opposing team is created.
		GameObject theGameObject = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame game = theGameObject.GetComponent<TheGame>();
		game.gameCost = gameCost;
		game.matchType = TheGame.MatchType.OfficialLeague;

		game.isHomeGame = isHomeGame();
		game.stadiumID = GetStadiumID();
		game.isYaocho = isYaochoGame();

		LeagueData leagueData = LeagueDataManager.Get(leagueID);
		game.award_win_exp = leagueData.award_win_exp;
		game.award_lose_exp = leagueData.award_lose_exp;
		game.award_draw_exp = leagueData.award_draw_exp;
		game.award_win_supporter_cnt = leagueData.award_win_supporter_cnt;
		game.award_lose_supporter_cnt = leagueData.award_lose_supporter_cnt;
		game.award_draw_supporter_cnt = leagueData.award_draw_supporter_cnt;
		game.award_finish_exp = leagueData.award_finish_exp;
		
		game.league_id = leagueID;
		game.leagueName = leagueName;
		
		// The team is built from the user opponent's data or from the NPC club and its league
		// formation, depending on the opponent type judged earlier.
		Team team;
		if(opponentType == OpponentType.UserTeam)
			team = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		else
			team = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		
		GameResult.opponentEmblemID = opposingTeamEmbremID;
		
		// The scene changes only when the team component exists; otherwise the button is unlocked
		// again.
		if(team)
			GameStateManager.LoadLevelAndEffect("Blank");
		else
			isPushButton = false;
	}
	
	string GetLeagueName(int id) {
		LeagueData league = LeagueDataManager.Get(id);
		return league.name;
	}				
	
	/// <summary>
	/// Returns the name of the league with the next ID, or an empty string when the ID is not below
	/// the league count.
	/// </summary>
	string GetNextLeagueName(int _id)
	{
		string result = string.Empty;
		if(_id < LeagueDataManager.Count){
			LeagueData league = LeagueDataManager.Get(_id + 1);
			result = league.name;
		}		

		return result;
	}
	
	int GetLeagueID() {
		UserData user = GameStateManager.UserData.Value;
		return user.league_id;
	}
	
	int GetWinCount(int id) {
		LeagueMatchState state = GameStateManager.LeagueMatchState.Value[id];
		Debug.Log(state);
		return state.win_cnt;
	}
	
	int GetLostCount(int id) {
		LeagueMatchState state = GameStateManager.LeagueMatchState.Value[id];
		return state.lose_cnt;
	}
	
	int GetDrawCount(int id) {
		LeagueMatchState state = GameStateManager.LeagueMatchState.Value[id];
		return state.draw_cnt;
	}
	
	int GetUserMatchCount(int id) {
		LeagueData league = LeagueDataManager.Get(id);
		return league.user_match_cnt;
	}
	
	/// <summary>
	/// Returns -1 when the ID is not below the league count; the display turns that into dashes.
	/// </summary>
	int GetNeededGamePoints(int id) {
		if(id < LeagueDataManager.Count){
			LeagueData league = LeagueDataManager.Get(id);
			return league.promotion_score;
		}

		return -1;
	}
	
	int GetCost(int id) {
		LeagueData league = LeagueDataManager.Get(id);
		return league.match_point_cost;
	}
	
	/// <summary>
	/// The first match and every (neededUserMatchCount + 1)-th match are against an NPC. Example:
	/// with 3 user matches, totals 0, 4 and 8 are NPC matches, while 1 to 3 and 5 to 7 are user
	/// matches.
	/// </summary>
	OpponentType JudgeOpponentType()
	{
		int totalMatchNum = winCount + lostCount + drawCount;
		
		if(totalMatchNum == 0)
			return OpponentType.NpcTeam;
		
		if((totalMatchNum % (neededUserMatchCount + 1)) == 0)
			return OpponentType.NpcTeam;

		return OpponentType.UserTeam;
	}
	
	/// <summary>
	/// Home and away alternate with the match count: an even total such as 4 is a home game, an odd
	/// one such as 5 is away.
	/// </summary>
	bool isHomeGame() {
		if((winCount + drawCount + lostCount) % 2 == 1)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// The stadium follows the host's club level: the player's level at home, otherwise the level
	/// of the NPC or user opponent.
	/// </summary>
	int GetStadiumID() {
		int level;
		
		if(isHomeGame())
		{
			UserData user = GameStateManager.UserData.Value;
			level = user.level;
		}
		else if(opponentType == OpponentType.NpcTeam)
			level = npcOpponent.level;
		else
			level = opponent.user.level;
		
		return ClubLevelDataManager.Get(level).stadium_id;
	}
	
	bool isYaochoGame() {
		return TutorialManager.IsExec();
	}
	
	/// <summary>
	/// Runs every frame once the result screen is closed and user data exists, showing maximum,
	/// current and after-match points as four-digit zero-padded numbers.
	/// </summary>
	void UpdateTheCost()
	{
	    if(!resultScreenIsOpen){
			UserData userData = GameStateManager.UserData.Value;
			
			// データが準備出来てからでいいよ
			if(userData == null) return;
			
			// 現在最大Gate表示
			if(maxGameCost.enabled)
			{
				// Example: 7 shows as 0007, 45 as 0045, and 1234 unchanged.
				if(userData.max_match_point < 10)
					maxGameCost.text = "000" + userData.max_match_point.ToString();
				else if(userData.max_match_point < 100)
					maxGameCost.text = "00" + userData.max_match_point.ToString();
				else if(userData.max_match_point < 1000)
					maxGameCost.text = "0" + userData.max_match_point.ToString();
				else 
					maxGameCost.text = userData.max_match_point.ToString();
			}
			
				
			// 現在Gate表示
			if(currentGameCost.enabled)
			{
				if(userData.match_point < 10)
					currentGameCost.text = "000" + userData.match_point.ToString();
				else if(userData.match_point < 100)
					currentGameCost.text = "00" + userData.match_point.ToString();
				else if(userData.match_point < 1000)
					currentGameCost.text = "0" + userData.match_point.ToString();
				else 
					currentGameCost.text = userData.match_point.ToString();
			}
				
			// A negative remainder means the cost exceeds the current points, so the cannot-match
			// label is shown and the after-match labels are hidden; otherwise the reverse.
			// Example: 12 points with a cost of 5 shows 0007.
			int updatedGate = userData.match_point - gameCost;
			if(updatedGate < 0)
			{
				GameStateManager.DeactivateChildren(labelCanNotMatch.gameObject, true);
				GameStateManager.DeactivateChildren(afterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
				labelCanNotMatch.gameObject.SetActiveRecursively(true);
				afterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(labelCanNotMatch.gameObject, false);
				GameStateManager.DeactivateChildren(afterGameCost.gameObject, true);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
				labelCanNotMatch.gameObject.SetActiveRecursively(false);
				afterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				
				// 試合後残量表示
				if(afterGameCost.enabled)
				{
					string space = string.Empty;
					if(updatedGate < 10)
						space = "000";
					else if(updatedGate < 100)
						space = "00";
					else if(updatedGate < 1000)
						space = "0";

					afterGameCost.text = space + updatedGate.ToString();
				}
			}
	    }
	}
	
	public void GoToRepresentation()
	{
			GameStateManager.LoadLevelAndEffect("RepresentationGame");
	}

}
