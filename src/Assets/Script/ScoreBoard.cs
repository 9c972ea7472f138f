/*
 * Sets the score, briefing and help panels once in Awake. With no TheGame only the help button
 * shows; the second half shows the scoreboard, otherwise the briefing shows.
 */
using UnityEngine;
using DataBase;
using DataTable;

public class ScoreBoard : MonoBehaviour
{
	TheGame game;

	public GameObject scoreBoardBack;
	public GameObject briefingBoard;
	public GameObject deckCostBoard;

	public GameObject helpButton;	// 基本ONだが、練習試合で一瞬だけ表示したい

	public Label board;
	
	void Awake()
	{
		game = FindObjectOfType( typeof( TheGame ) ) as TheGame;
		
		if( ! game )
		{
			scoreBoardBack.active = false;
			briefingBoard.active = false;
			helpButton.active = true;
			board.enabled = false;
			return;
		}

		if( game.is2ndHalf )
		{
			board.enabled = true;
			// Read once from GameResult; with Update empty, later goals do not refresh this text.
			board.text = GameResult.playerTeamScore + " - " + GameResult.opposingTeamScore;
			scoreBoardBack.active = true;
			briefingBoard.active = false;
			helpButton.active = false;
		}
		else
		{
			board.enabled = false;
			scoreBoardBack.active = false;
			briefingBoard.active = true;
			helpButton.active = false;
		}
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	// FormationScene用
	public void SetDeckCost( bool enable ) {
		deckCostBoard.active = enable;
	}
}
