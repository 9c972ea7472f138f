/*
 * Fills one history row from a LeagueMatchHistory: both scores, the opponent name, a scorer name
 * chosen by the result, a spawned win, draw or lose image, the opponent emblem and the match time.
 */
using UnityEngine;

public class ST_RecordHistoryPanel : MonoBehaviour
{
	private LeagueMatchHistory data;
	
	public Label valueMatchTime;
	
	public Label valuePoint_My;
	public Label valuePoint_Opponent;
	public Label valueGoalPlayer;
	public GameObject imgWin;
	public GameObject imgDraw;
	public GameObject imgLose;
	
	private GameObject imgResult;
	
	public Label valueOpponentTeam;
	public GameObject imgOpponentEmblem;
	
	
	/// Awake
	void Awake()
	{
	}
	
	/// Start
	void Start()
	{
	}
	
	/// Update
	void Update()
	{
		
	}
	
	/// 設定
	public void SetupView( LeagueMatchHistory _data )
	{
		// A null entry returns at once and leaves the row's labels as they were.
		if(_data == null)
		{
			return;
		}
		
		data = _data;
		
		
		
		int point_My = data.user_score;
		int point_Opponent = data.opponent_score;
		
		
		valuePoint_My.Text = point_My.ToString();
		if(data.opponent_type == OpponentType.NpcTeam)
		{
			// NPC opponents take their name from NPC club master data looked up by opponent_id;
			// other opponents use the name stored on the history entry.
			string npc_name = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(data.opponent_id).name;
			valueOpponentTeam.Text = npc_name;
		}
		else
		{
			valueOpponentTeam.Text = data.opponent_name;
		}
		
		valuePoint_Opponent.Text = point_Opponent.ToString();
		valueGoalPlayer.Text = string.Empty;
		
		if( point_My == point_Opponent )
		{
			// On a draw the user's scorer is shown only when goals were scored, so 0-0 leaves it
			// blank; a win shows the user's scorer and a loss the opponent's.
			valueGoalPlayer.Text = ( point_My > 0 ) ? data.user_scorer_footballer_name : string.Empty;
			imgResult = Instantiate(imgDraw) as GameObject;
		}
		else if( point_My > point_Opponent )
		{
			valueGoalPlayer.Text = data.user_scorer_footballer_name;
			imgResult = Instantiate(imgWin) as GameObject;
			
		}
		else
		{
			valueGoalPlayer.Text = data.opponent_scorer_footballer_name;
			imgResult = Instantiate(imgLose) as GameObject;
		}
		
		// 文字を生成した場合 位置を調整.
		if( imgResult != null ){
			imgResult.gameObject.transform.parent = transform;
			UIListItem panel = (UIListItem)GetComponent("UIListItem");
			// The offsets place the image relative to the panel. For a 400 by 100 panel and a 100
			// by 40 texture, dest_X is 200 - 50 = 150 and dest_Y is 50 - 12 = 38, so the image
			// sits 150 left of and 38 above the panel origin, shifted -10 on z.
			float dest_X = ( panel.width / 2.0f ) - ( imgResult.renderer.material.mainTexture.width / 2.0f );
			float dest_Y = ( panel.height / 2.0f ) - ( imgResult.renderer.material.mainTexture.height * 0.3f );
			imgResult.gameObject.transform.position = transform.position + new Vector3( -dest_X, dest_Y, -10.0f );
		}
		
		EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(data.opponent_emblem_id);
		
		imgOpponentEmblem.renderer.material.mainTexture= emblemData.LoadIcon();
		valueMatchTime.Text = data.created_at;
	}
}
