/*
 * Holds one friendly practice match record: its match point cost, its image and the supporter,
 * game point and experience rewards for a win, loss or draw. Nothing in this class assigns the
 * readonly fields; the deserialization constructor hands that work to SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// フレンド練習マッチのデータを扱うクラス
/// </summary>
[Serializable]
public class FriendMatchData : DataBase.DataBasis
{
	public readonly int		id;							//ＩＤ
	public readonly string	name;						//対戦名
	public readonly string	description;				//備考
	public readonly int		match_point_cost;			//消費マッチポイント
	public readonly int		image_id;					//画像ＩＤ
	public readonly int		award_win_supporter_cnt;	//勝利時サポーター報酬_数
	public readonly int		award_lose_supporter_cnt;	//敗北時サポーター報酬_数
	public readonly int		award_draw_supporter_cnt;	//引分時サポーター報酬_数
	public readonly int		award_game_point;			//ゲームポイント
	public readonly int		award_win_exp;				//監督の勝利時の報酬経験値
	public readonly int		award_lose_exp;				//監督の敗北時の報酬経験値
	public readonly int		award_draw_exp;				//　　　引分時の報酬経験値

	//キャスト用
	private FriendMatchData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected FriendMatchData( SerializationInfo info, StreamingContext context )
	{
		// The (SerializationInfo, StreamingContext) signature is the one binary deserialization
		// calls, and every field value arrives through the shared helper here.
		SerializeHelper.Constructor( this, info, context );
	}
}
