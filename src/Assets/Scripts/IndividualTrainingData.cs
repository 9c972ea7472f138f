/*
 * Parameters of one individual training drill: the required footballer level, training and game
 * point costs, time limit, ball speed, spin, starting angle, counts of balls and bombs, and
 * experience per save. All of them are loaded from serialized data.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;


[Serializable]
public class IndividualTrainingData : DataBase.DataBasis 
{
	public readonly int id;						//ドリルID
	public readonly int footballer_level;		//選手レベル
	public readonly int training_point;			//必要コスト：練習ポイント
	public readonly int game_point;				//必要コスト：監督ポイント
	public readonly int timelimit;				//タイムリミット
	public readonly int speed;					//ボールスピード
	public readonly int spin_speed;				//スピン速度
	public readonly float angle;				//ボールの初期角度
	public readonly int  ball_cnt;				//ボール個数
	public readonly int bomb_cnt;				//爆弾個数
	/// <summary>
	/// A float, so the experience for each save can be fractional.
	/// </summary>
	public readonly float exp_per_save;			//１防ぐ毎の経験値
	
	//キャスト用
	private IndividualTrainingData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected IndividualTrainingData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
