/*
 * Drives the friend-match confirmation window, showing both clubs' names, nicknames, levels and
 * emblems, the match-point cost, and the player's current, maximum and post-match points. Callers
 * first pass the opponent with SetUserData, can register a go-to-game callback, and then call
 * OpenWindow. OpenWindow copies the opponent's details into fields and starts the SetUp coroutine
 * that fills the labels. While the window is open, Update refreshes the point display every frame
 * and swaps in a cannot-play label when the cost exceeds the balance. CloseWindow, also reached by
 * the back key, hides the window and reports the result to the open callback, while GoToLockerRoom
 * forwards to the go-to-game callback.
 */
using UnityEngine;
using System.Collections;

public class FM_CompetitionView : MonoBehaviour {

	private FriendData						friendData;								//   相手のデータ


	public GameObject		prefabBG;								// 複製する画面全体の背景プレハブ
	private GameObject		objectBG;								// 複製した画面全体の背景オブジェクト

	public GameObject		prefabScreenMask;						// 複製する画面全体をマスクするプレハブ
	private GameObject		objectScreenMask;						// 複製した画面全体マスクオブジェクト

	private RESULT			result;									// 結果
	private Callback		callback;								// メッセージウィンドウが閉じると呼ばれるコールバック
	private Callback		callbackGotoGame;						// 試合画面に行くためのコールバック

	/// <summary>
	/// Blocks a second close from repeated back presses; OpenWindow resets it each time.
	/// </summary>
	private bool			isPushButton;

	public OpponentData			opponent = null;							// 表示される対戦相手情報
	public UserData				opposingUser = null;						// 対戦相手
	public TeamData				opposingTeamData = null;					// 対戦相手のチーム
	private NpcClubData			npcOpponent = null;							// 対戦相手のＮＰＣチーム

	private OpponentType		opponentType;								// 対戦時に表示される対戦相手の状況判定

	public enum VIEW_TYPE {						
		NORMAL,
		FRIEND,
		SEARCH,
		PROPOSE,
		INVITING,
		GREETING,
		PRESENT,
		NPC
	}
	/// <summary>
	/// Defaults to FRIEND, and that is the value LabelPositionCheck sees if it runs before
	/// OpenWindow sets a type.
	/// </summary>
	public VIEW_TYPE viewType = VIEW_TYPE.FRIEND;

	/// <summary>
	/// Copied from FriendMatchData.match_point_cost in OpenWindow and subtracted from the player's
	/// match points to give the post-match balance.
	/// </summary>
	private int			gameCost;											// 試合開始にかかるMP
	private int			leagueID = 0;

	private int			winCount = 0;										// 勝った回数
	private int			lostCount = 0;										// 負けた回数
	private int			drawCount = 0;										// 引き分けた回数

	private int			neededUserMatchCount = 0;
	private bool		isThisUserMatch = false;

	private int			opposingTeamEmbremID = 0;							// 対戦相手のチームエンブレムID

	// ＮＰＣの時のみ使用
	private int			opposingTeamWinCount = 0;
	private int			opposingTeamLostCount = 0;
	private int			opposingTeamDrawCount = 0;

	private int			npc_formation_id = 0;

	private string		opponentName = null;										// 対戦相手名
	
	public Label		leagueNameLabel;												// リーグ名のLabel
	public Label		nextLeagueNameLabel;											// 次のリーグ名のLabel

	public Label		playerTeamName;													// Playerのチーム名Label
	public Label		opponentNameLabel;												// 対戦相手のチーム名Label

    public Label playerNickNameLabel;
    public Label playerCulbLevelText;
    public Label opponentNickNameLabel;
    public Label opponentCulbLevelText;

	public Label		playerClubLevel;												// Playerのチームレベル
	public Label		opponentClubLevel;												// 対戦相手のチームレベル

	public Label		promotion;														// 昇格枠
	public Label		needs;															// 必要枚数

	public Label		games;															// 試合数
	public Label		opponentGames;													// 対戦相手の試合数
	public Label		gamePts;														// 勝ち点

	public LabelButton	startButton;													// 試合するボタン

	public GameObject	theGame;														// 試合を行うオブジェクト
	public GameObject	resultScreen;													// 試合結果を表示するオブジェクト

	public GameObject	playerEmblem;													// PlayerのEmblemImage
	public GameObject	emblemImageView;												// OpponentのEmblemImage

	public Label neededGameCost;														// 試合時に消費されるＭＰ
	public Label currentGameCost;														// 所持しているＭＰ
	public Label maxGameCost;															// ＭＰ上限値

	public Label	afterGameCost;														// 試合終了後の所持ＭＰ
	public Label	labelNeededGameCost;												// 試合において必要な所持MPを表示するラベル
	public Label	labelCurrentGameCost;												// 現在所持しているＭＰを表示するラベル
	public Label	labelAfterGameCost;													// 試合終了後所持するであろうＭＰを表示するラベル
	public Label	labelCanNotMatch;													// 試合開始ができません

	// クラブレベル画面表示用
	private string userClubName;
    private string userNickName;	
	private int playerLevel;
	private string opponentNickName;
	private int opponentLevel;
	public PackedSprite meterBlue;

	private bool isStartResultScreen;

	private FriendMatchData friendMatchData;

    //----------------------------------------
    // 状態
    //----------------------------------------
    public bool resultScreenIsOpen = true;

	//----------------------------------------
	// コールバック
	//----------------------------------------
	public enum RESULT {
        NONE,			// 未選択
		INVITING,
		CANCEL_INVITING,			// 友人申請cancel
		ACCEPT_INVITED,				// 申請承認
		CANCEL_INVITED,			// 申請却下
		REMOVE,
		GREETING
	}

	public delegate void Callback(FriendData _data, RESULT _result);
	public delegate void CallbackGotoGame(FriendData _data, RESULT _result);

    //----------------------------------------
    // Start is called once before any Update() methods
    //----------------------------------------
    void Start() {
		// Makes the start button invoke its handler on this component.
		startButton.scriptWithMethodToInvoke = this;

		// ラベルの位置調整
		LabelPositionCheck();
    }

	public void LabelPositionCheck() 
	{
        // When the LEGEND_ONOFF constant is 1 or the view is FRIEND, the nickname labels are shown
        // and the rows spread out, with names at y 37 and levels near y -10. Otherwise the
        // nicknames are hidden and the rows sit at y 26 and 1. Start calls this once, so a later
        // viewType change needs another call to move the labels.
        if ( (GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1) || (viewType == VIEW_TYPE.FRIEND) )
		{
            playerTeamName.gameObject.transform.localPosition = new Vector3(42.0f, 37.0f, -1.0f);
            this.playerNickNameLabel.gameObject.SetActive(true);
            playerNickNameLabel.gameObject.transform.localPosition = new Vector3(29.0f, 13.0f, -1.0f);
            playerCulbLevelText.gameObject.transform.localPosition = new Vector3(19.0f, -10.0f, -1.0f);
            playerClubLevel.gameObject.transform.localPosition = new Vector3(91.0f, -9.0f, -1.0f);

            //----------------------------------------------
            opponentNameLabel.gameObject.transform.localPosition = new Vector3(20.0f, 37.0f, -1.0f);
            this.opponentNickNameLabel.gameObject.SetActive(true);
            opponentNickNameLabel.gameObject.transform.localPosition = new Vector3(31.0f, 13.0f, -1.0f);
            opponentCulbLevelText.gameObject.transform.localPosition = new Vector3(-3.0f, -10.0f, -1.0f);
            opponentClubLevel.gameObject.transform.localPosition = new Vector3(69.0f, -9.0f, -1.0f);
        }
        else 
		{
            playerTeamName.gameObject.transform.localPosition = new Vector3(42.0f, 26.0f, -1.0f);
            this.playerNickNameLabel.gameObject.SetActive(false);
            playerCulbLevelText.gameObject.transform.localPosition = new Vector3(19.0f, 1.0f, -1.0f);
            playerClubLevel.gameObject.transform.localPosition = new Vector3(91.0f, 1.0f, -1.0f);

            //---------------------------------------------
            opponentNameLabel.gameObject.transform.localPosition = new Vector3(20.0f, 26.0f, -1.0f);
            this.opponentNickNameLabel.gameObject.SetActive(false);
            opponentCulbLevelText.gameObject.transform.localPosition = new Vector3(-3.0f, 1.0f, -1.0f);
            opponentClubLevel.gameObject.transform.localPosition = new Vector3(69.0f, 1.0f, -1.0f);

        }
		
		
	}

	// データセットアップ
	private IEnumerator SetUp() 
	{
		// Reads the signed-in player's club name, nickname, level and emblem, then waits for
		// UpdateTheLeagueInformation to fill the labels.
		UserData userData = GameStateManager.UserData.Value;

		// 所有クラブ情報取得
		userClubName = userData.club_name;
        userNickName = userData.nickname;
		playerLevel = userData.level;

		Debug.Log("userClubName "+userClubName);
		Debug.Log("data.emblem_id " + userData.emblem_id);

		// エンブレム情報差し替え
		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
		this.playerEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

		// リーグ画面の表示
		yield return StartCoroutine(UpdateTheLeagueInformation());
	}

	// ウインドウを開く
	public void OpenWindow(VIEW_TYPE _type, FriendMatchData _friendMatchData, Callback _callback) {
		// Registers the back-key handler, which CloseWindow removes.
		EscapeHandler.Instance.Push( OnClickCloseButton );
		
		// 表示
		GameStateManager.DeactivateChildren(this.gameObject, true);
		this.gameObject.SetActiveRecursively(true);


		// 情報受け渡し

		friendMatchData = _friendMatchData;

		// The cost comes from the match data passed in, so _friendMatchData must not be null.
		gameCost = friendMatchData.match_point_cost;
		
		viewType = _type;

		SetupButtons(viewType);

		// result starts as NONE on each opening, and CloseWindow reports it later.
		result = RESULT.NONE;
		callback = _callback;
		isPushButton = false;
		
		Debug.Log("viewType:" + viewType);

		// 対戦相手情報
        FriendData _f = friendData;
        // friendData must already be set through SetUserData; its UserData supplies the opponent's
        // name, emblem id, level and nickname.
        UserData _u = _f.UserData;

		opposingUser = _u;
		opponentName = opposingUser.club_name;
		opposingTeamEmbremID = opposingUser.emblem_id;
		
		opponentLevel = opposingUser.level;

        opponentNickName = opposingUser.nickname;

		resultScreenIsOpen = false;
		// The opponent fields are set before the coroutine starts, so UpdateTheLeagueInformation
		// uses this opening's values.
		StartCoroutine(SetUp());

	}

	// 試合画面に行くためのコールバック
	public void SetGotoGameCallBack(Callback _callback)
	{
		// Kept apart from the open callback; GoToLockerRoom uses it and CloseWindow does not.
		this.callbackGotoGame = _callback;
	}

	// マスクを解除して、ウインドウを消す
	public void CloseWindow() 
	{
		// 捕捉削除をremove
		EscapeHandler.Instance.RemoveIfContain( OnClickCloseButton );

		// オブジェクトを削除する
		Destroy (objectScreenMask);
		Destroy(objectBG);
		objectScreenMask = null;

		// 非表示
		GameStateManager.DeactivateChildren(this.gameObject, false);
		this.gameObject.SetActiveRecursively(false);



		// コールバックを呼ぶ
		if( callback != null ) 
		{
			// Fires after the window is hidden and receives the same friendData and result.
			callback(friendData, result);
		}

	}

	public void SetupButtons(VIEW_TYPE _type)
	{
	}
	
	// 友人データ
	public void SetUserData(FriendData _data)
	{
		friendData = _data;
	}
	
	// 対戦相手のユーザー情報を取得する
	private IEnumerator GetOpposingUser() {
		yield return true;
	}

	// バックボタンでキャンセル
	void OnClickCloseButton() {
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );

		// Presses after the first return early until the next OpenWindow.
		if( isPushButton ) {
			return;
		}
		isPushButton = true;

		CloseWindow();
	}


	// リーグ戦用画面表示
	public IEnumerator UpdateTheLeagueInformation() 
	{
        // Waits for GetOpposingUser before writing any label.
        yield return StartCoroutine(GetOpposingUser());

		Debug.Log("UpdateTheInformation");

        leagueNameLabel.text = TextDataManager.Change("C_FRIEND_MATCH_TITLE");
		opponentNameLabel.text = opponentName;

        // An empty nickname falls back to the DEFAULT_NICKNAME text.
        playerNickNameLabel.Text = (string.IsNullOrEmpty(userNickName)) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : userNickName;
        opponentNickNameLabel.Text = (string.IsNullOrEmpty(opponentNickName)) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : opponentNickName;

		playerTeamName.text = userClubName;

		playerClubLevel.text = playerLevel.ToString();
		opponentClubLevel.text = opponentLevel.ToString();

		// Shown as a deduction, so a cost of 10 displays as "- 10".
		neededGameCost.text = "- " + gameCost.ToString();
		
		EmblemData emblemData = EmblemDataManager.Get(opposingTeamEmbremID);
		emblemImageView.renderer.material.mainTexture =  emblemData.LoadIcon();

		yield return true;
	}

    void Awake()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTheCost();
    }

    //----------------------------------------
    // ＭＰ表示の更新
    //----------------------------------------
    private void UpdateTheCost()
    {

        //---------------
        // ガード
        //---------------
        if (this.resultScreenIsOpen)
        {
            // Skips all refreshing until OpenWindow clears resultScreenIsOpen.
            return;
        }

        //--------------
        // ＭＰ管理
        //--------------
        UserData userData = null;
        userData = GameStateManager.UserData.Value;
        if (userData == null)
        {
            return;
        }

        //---
        // ＭＰ最大値を表示
        //---
        if (this.maxGameCost.enabled)
        {
            // Pads to four digits, so 7 shows 0007, 42 shows 0042, 350 shows 0350, and values of
            // 1000 or more are unchanged.
            if (userData.max_match_point < 10)
            {
                this.maxGameCost.text = "000" + userData.max_match_point.ToString();
            }
            else if (userData.max_match_point < 100)
            {
                this.maxGameCost.text = "00" + userData.max_match_point.ToString();
            }
            else if (userData.max_match_point < 1000)
            {
                this.maxGameCost.text = "0" + userData.max_match_point.ToString();
            }
            else
            {
                this.maxGameCost.text = userData.max_match_point.ToString();
            }

        }

        //---
        // 所持しているＭＰを表示
        //---
        if (this.currentGameCost.enabled)
        {
            if (userData.match_point < 10)
            {
                this.currentGameCost.text = "000" + userData.match_point.ToString();
            }
            else if (userData.match_point < 100)
            {
                this.currentGameCost.text = "00" + userData.match_point.ToString();
            }
            else if (userData.match_point < 1000)
            {
                this.currentGameCost.text = "0" + userData.match_point.ToString();
            }
            else
            {
                this.currentGameCost.text = userData.match_point.ToString();
            }
        }

        //---
        // 試合後の所持ＭＰを表示
        //---
        int afterMatchPoitCost = userData.match_point - gameCost;

        // With match_point 30 and gameCost 10 the balance is 20; it gets the prefix 00 and shows
        // 0020.
        string afterMatchPointBuf;
        afterMatchPointBuf = "";
        if (afterMatchPoitCost < 10)
        {
            afterMatchPointBuf = "000";
        }
        else if (afterMatchPoitCost < 100)
        {
            afterMatchPointBuf = "00";
        }
        else if (afterMatchPoitCost < 1000)
        {
            afterMatchPointBuf = "0";
        }

        // A negative balance, such as 5 points against a cost of 10, shows the cannot-play label
        // and hides the post-match value and its caption, and a balance of zero or more does the
        // reverse. Each object is switched through both GameStateManager.DeactivateChildren and
        // SetActiveRecursively on every frame.
        if (afterMatchPoitCost < 0)
        {
            GameStateManager.DeactivateChildren(this.labelCanNotMatch.gameObject, true);
            GameStateManager.DeactivateChildren(this.afterGameCost.gameObject, false);
            GameStateManager.DeactivateChildren(this.labelAfterGameCost.gameObject, false);
            this.labelCanNotMatch.gameObject.SetActiveRecursively(true);
            this.afterGameCost.gameObject.SetActiveRecursively(false);
            this.labelAfterGameCost.gameObject.SetActiveRecursively(false);
        }
        else
        {
            GameStateManager.DeactivateChildren(this.labelCanNotMatch.gameObject, false);
            GameStateManager.DeactivateChildren(this.afterGameCost.gameObject, true);
            GameStateManager.DeactivateChildren(this.labelAfterGameCost.gameObject, true);
            this.labelCanNotMatch.gameObject.SetActiveRecursively(false);
            this.afterGameCost.gameObject.SetActiveRecursively(true);
            this.labelAfterGameCost.gameObject.SetActiveRecursively(true);

            if (this.afterGameCost.enabled)
            {
                this.afterGameCost.text = afterMatchPointBuf + afterMatchPoitCost.ToString();
            }
        }
    }

	// 試合を開始するボタンを押したとき
	public void GoToLockerRoom()
	{
		// The click sound plays and the callback receives friendData and result only when a
		// go-to-game callback is registered.
		Debug.Log ("GoToLockerRoom " + (callbackGotoGame != null));
		if ( callbackGotoGame != null ) 
		{
			Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
			callbackGotoGame(friendData, result);
		}
	}

}
