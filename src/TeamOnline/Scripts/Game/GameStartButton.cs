/*
 * Sets up the deck-limit checker for the current match and, when pressed, checks the deck before
 * starting the match. Start looks up the scene's TeamManager and TheGame, labels the button for
 * the first or second half, and builds a DeckLimit from the match type and cup schedule. Update
 * advances that checker each frame. StartTheGame plays the click sound, raises
 * GameStateManager.IsStartGame, logs tutorial analytics, and runs the limit check that matches the
 * match type. It calls StartingGame on the game only when that check passes.
 */
using UnityEngine;
using GameDataEnums;

public class GameStartButton : MonoBehaviour {
    public TheGame game = null;
    public Label label;
    public TeamManager teamManager = null;
    public int deck_cost;       //デッキのトータルコスト
    public int nowCost;         //表示用：現在のトータルコスト
    public int nowMaxRarity;    //表示用：現在の最大コスト
    public int nowBarcodeNum;   //表示用：連動するカードの数
    public int nowLegendNum;    //表示用：伝説のカードの枚数
    public int nowNationalityNum;//表示用：国籍が同じプレイヤーの数
    public int nowFriendPlayerNum;//表示用：触れ合いOK設定にしているプレイヤーの数

    public int max_rarities;    //制限：デッキに入れられる最大のレア度
    public int min_barcode;     //制限：デッキに入れる必要のある連動するカードの数、0=no check
    public int max_legend;      //制限：デッキに入れられる伝説選手数
    public int nationality;    //制限：ポジションにいる国籍が同じプレイヤーの数
    public int nationality_foreigner; //制限：外国籍プレイヤーの数
    public int max_friends; // 制限：触れ合いOKのプレイヤーの数
    public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM; //対象：デッキ内のプレイヤー全て

    public DeckLimit deckLimit = null;
    
	// Use this for initialization
	void Start() {
        // 存在しない場合にはこのゲームオブジェクトを削除する.
        teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        // Both lookups must succeed before anything later touches teamManager or game; if either
        // fails, the button destroys its own object and Start ends there.
        if (teamManager == null) {
            Destroy(base.gameObject);
            return;
        }

        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game == null) {
            Destroy(base.gameObject);
            return;
        }

		game.isStarting = false;
       
        if (game.is2ndHalf) {
            label.text = TextDataManager.Change("C_GAME_LABEL_SECOND");
        } else {
            label.text = TextDataManager.Change("C_GAME_LABEL_START");
        }

        deckLimit = new DeckLimit();        
        deckLimit.matchType = (game.matchType);
        deckLimit.cup_schedule_id = game.cup_schedule_id;
        deckLimit.Init(teamManager);
        deckLimit.award_check = (true);
        deckLimit.match_mode = (true);

	}

    public void Update()
    {
        if (game != null) {
            deckLimit.Update();
        }
    }

    private void StartTheGame() {

        // 決定SE再生
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

        // The flag is raised before any limit check and lowered again when a check fails, so
        // callers can see that no match began.
        GameStateManager.IsStartGame = true;
        if (game != null) {

            // Tutorial Flurry
            TutorialState nowTutorial = GameStateManager.UserData.Value.tutorial;

            // Only the tutorial state that waits for this button press sends an analytics event,
            // with one event for kickoff and another for the second half.
            if (nowTutorial != TutorialState.TRAINING_MATCH_PUSH_BUTTON_START)
            {

            }
            else
            {
                if (!game.is2ndHalf)
                {
                    Analytics.Flurry.Instance.LogEvent(
                        FirstLoginEvent.EVENT_NAME,
                        FlurryEvent.PARAMETER_KEY,
                        FirstLoginEvent.TRAINING_START_MATCH_BUTTON
                        );
                }
                else
                {
                    Analytics.Flurry.Instance.LogEvent(
                        FirstLoginEvent.EVENT_NAME,
                        FlurryEvent.PARAMETER_KEY,
                        FirstLoginEvent.TRAINING_START_SECOND_HALF
                        );
                }
            } 
            // End Tutorial Flurry


            if (game.matchType == TheGame.MatchType.RepresentationGame ||
                game.matchType == TheGame.MatchType.NightRepresentationGame ||
                game.matchType == TheGame.MatchType.LegendMission)
            {
                // Representation, night representation and legend mission matches run the full
                // check against the currently selected formation; other match types only go
                // through the legend count check in the else branch.
                deckLimit.formation_id = teamManager.playerTeam.SelectedFormationID;
                if (!deckLimit.IsLimitCheck())
                {
                    GameStateManager.IsStartGame = false;
                    return;
                }

                if (game.matchType == TheGame.MatchType.LegendMission)
                {
                    if (!deckLimit.SaveLegendFormationId())
                    {
                        Debug.Log("<color=cyan>!deckLimit.SaveLegendFormationId() </color>");
                        // 保存失敗
                        return;
                    }

                    // For legend missions the saved formation and the deck's current cost are
                    // copied into the shared LegendInfo.
                    var info = GameStateManager.LegendInfo.Value;
                    info.formation_id = deckLimit.formation_id;
                    info.rarity_sum = deckLimit.nowCost;
                }
            }
            else if (!deckLimit.IsLegendMaxCheck())
            {
                GameStateManager.IsStartGame = false;
                return;
            }

            // This is reached only after the check for this match type has passed.
            GameStart();
        }
    }

    private void GameStart()
    {
         game.StartingGame();
    }

}
