/*
 * Totals wins, losses and draws across an array of league match states. It shows them along with
 * the match count, a win rate and ranking points.
 */
using UnityEngine;

/// レジェンドタイトル画面 過去記録ウィンドウ
public class ST_RecordView : MonoBehaviour
{

	public Label valueWinCount;
	public Label valueLoseCount;
	public Label valueDrawCount;
	
	public Label valueMachCount;
	public Label valueWinAverage;
	public Label valueRankingPoint;
	
	private static readonly int RANKING_POINT_WIN = 3;
	private static readonly int RANKING_POINT_DRAW = 1;
	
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
	public void SetupView( LeagueMatchState[] _list )
	{
		string dispText = string.Empty;
		int winCount = 0;
		int loseCount = 0;
		int drawCount = 0;
		// A null array returns before any label is written, so the previous text remains.
		if(_list == null)
		{
			// 　データがない場合は全てゼロ.
			return;
		}
		for(int i=0; i<_list.Length; i++)
		{
			winCount+= _list[i].win_cnt;
			loseCount += _list[i].lose_cnt;
			drawCount += _list[i].draw_cnt;
		}
		
		dispText = winCount.ToString();
		valueWinCount.Text = dispText;
		
		dispText = loseCount.ToString();
		valueLoseCount.Text = dispText;
		
		dispText = drawCount.ToString();
		valueDrawCount.Text = dispText;
		
		int matchCount = winCount + loseCount + drawCount;
		dispText = matchCount.ToString();
		valueMachCount.Text = dispText;
		
		// 勝率表示
		dispText = string.Empty;
		if( winCount == 0 || matchCount == 0){
			dispText = "0";
		}
		else
		{
			// The win rate keeps two truncated decimals and drops a trailing zero. For 1 win of 8
			// the rate is 12.5, the integer part is 12 and the fraction is (12.5 - 12) * 100 = 50,
			// which ends in 0 and shows as 12.5%. A fraction below 10, such as 5, is padded to
			// .05.
			float winAverage = ( (float)winCount / (float)matchCount ) * 100.0f;
			
			int dot = (int)winAverage;
			dispText = dot.ToString();
			dot = (int)( ( winAverage - dot ) * 100.0f );
			
			if( dot > 0 )
			{
				dispText += ".";
				
				if( dot < 10 )
				{
					dispText = dispText + "0" + dot;
				}
				else if(dot %10 == 0)
				{
					dispText += ( dot / 10 ).ToString();
				}
				else
				{
					dispText += dot.ToString();
				}
			}
		}
		valueWinAverage.Text = dispText + "%";
		
		// ランキングポイント
		dispText = GetRankingPoint(winCount, drawCount).ToString();
		valueRankingPoint.Text = dispText;
	}
	
	public int GetRankingPoint( int _win, int _draw ){
		int point = 0;
		
		// Each win earns 3 points, each draw 1 and each loss none, so 5 wins and 2 draws give 17.
		point += RANKING_POINT_WIN * _win;
		point += RANKING_POINT_DRAW * _draw;
		
		return point;
	}
}
