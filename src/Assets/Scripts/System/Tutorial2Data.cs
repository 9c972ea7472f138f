/*
 * Tracks tutorial mission progress as bit flags, where bit i of status stands for mission number
 * i+1. CopyFrom compares the old status with the incoming one and records newly set bits in
 * clear_status. IsClear reports each of those bits once and then clears it. clear_status is not
 * serialized, so it only reflects changes seen by CopyFrom in this session.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[JsonSerializable]
public class Tutorial2State : System.ICloneable
{
	//----------------public変数定義----------------//
	
	/// <summary>
	/// チュートリアルミッション定義
	/// </summary>
	public enum MISSION
	{
		NONE = 0,	// なし.
		M1_PLAY_FRIEND_GACHA,	// ガチャガチャする.
		M2_GET_FORMATION_442D,	// フォーメーション442Dを入手.
		M3_GET_BARCODE_FOOTBALLER,	// 選手を入手.
		M4_PLAY_SELFTRAINING, // セルフトレーニング.
		M5_USE_POINT,	// ゲームポイント.
		M6_GET_FORMATION_3412,	// フォーメーション3412を入手.
		M7_PROMOTED_AMA_LEAGUE, // リーグ昇格.
		M8_GREETING_FRIEND, // 挨拶する.
		M9_LOGIN_NEXTDAY, // 翌日の復帰.
		/// <summary>
		/// MISSION_NUM aliases the last mission, so it equals the count of real missions (9). Loops
		/// over missions run i from 0 to 8.
		/// </summary>
		MISSION_NUM = M9_LOGIN_NEXTDAY,	// チュートリアルミッション数.
	}

	/// <summary>
	/// 進捗.
	/// </summary>
	public enum PROGRESS
	{
		NONE = 0,
		START,
		END
	}
	
	public int progress;
	public int status;
	public int effect_status;
	
	[JsonNonSerialized]
	public int clear_status;
	
	//----------------メソッド----------------//
	
	public Tutorial2State()
	{
	}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	
	public object Clone()
	{
		Tutorial2State clone = new Tutorial2State();
		clone.CopyFrom( this );
		
		return clone;
	}
	
	public void CopyFrom( Tutorial2State src )
	{
		for( int i = 0; i < (int)MISSION.MISSION_NUM; ++i ){
			
			Debug.Log( i + "old:" + (status &(int)(1 << i)) + " new:" + (src.status & (int)(1 << i)));
			// mission clear.
			if( ((status &(int)(1 << i)) == 0) && ((src.status & (int)(1 << i)) != 0) ){
				// Example: old status 0b0001 and new status 0b0101 set bit 2 here, so IsClear(3)
				// later returns true once.
				clear_status |= (1 << (i & 31));
			}
		}
		
		// Copied only after the loop, because the loop must compare against the old status.
		progress = src.progress;
		status = src.status;
		effect_status = src.effect_status;
	}	
	
	public bool IsClear(int _no)
	{
		bool res = false;
		if( _no > 0 && _no <= (int)MISSION.MISSION_NUM ){
			res = ( ( clear_status &(int)(1 << (_no - 1))) != 0 );
			if( res ){
				// Reading a clear flag consumes it. A second IsClear on the same mission returns
				// false until a later CopyFrom sets the bit again.
				clear_status &= (~(int)(1 << ( (_no - 1) & 31)));
			}
		}
		return res;
	}
	
	public bool IsComplete()
	{
		// True only when all nine mission bits are set. Higher bits are ignored.
		for( int i = 0; i < (int)MISSION.MISSION_NUM; ++i ){
			if( (status &(int)(1 << i)) == 0 ){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// No.を指定して状態取得.
	/// </summary>
	/// <param name="_no">No. チュートリアルミッションIDに対応した値を入力する.</param>
	/// <returns></returns>
	public bool GetState( int _no )
	{
		bool res = false;
		if( _no > 0 && _no <= (int)MISSION.MISSION_NUM ){
			res = ( ( status &(int)(1 << (_no - 1))) != 0 );
		}
		return res;
	}
	
	public bool GetEffectState( int _no )
	{
		bool res = false;
		if( _no > 0 && _no <= (int)MISSION.MISSION_NUM ){
			res = ( ( effect_status &(int)(1 << (_no - 1))) != 0 );
		}
		return res;
	}

}
