/*
 * Serializable cursor index over the half-open range m_min to m_max - 1. advanceCursol and
 * prevCursol move it by one and record the previous index and the direction. On overrun they
 * either wrap (m_isLoop) or clamp to the nearest end, and the Index setter resets any out-of-range
 * value to m_min.
 */
using UnityEngine;

[System.Serializable]
public class CursolController
{

	public int m_min;				//!< インデックスの最小値
	public int m_max;				//!< インデックスの最大値
	public int m_index;				//!< インデックス番号
	public int m_prevIndex;			//!< 直前のカーソル値
	public bool m_isLoop;			//!< ループするか
	public ECursolMove m_eCursolMove;   //!< カーソルの動きの方向
    
	/// <summary>
	/// カーソルの値をセットする
	/// </summary>
	public CursolController()
	{
		// Gives an empty range 0 to 0, index 0 and no looping.
		setData( 0, 0, false );
    }
    
    /// <summary>
	/// カーソルの値をセット
	/// </summary>
	/// <param name="in_min">最小値</param>
	/// <param name="in_max">最大値</param>
	/// <param name="in_isLoop">ループするかどうか</param>
	public CursolController( int in_min, int in_max, bool in_isLoop )
	{
		m_min = in_min;
		m_max= in_max;
		m_index= m_min;
		m_prevIndex= m_max - 1;
		m_isLoop = in_isLoop;
		m_eCursolMove = ECursolMove.NONE;
	}
	
	public CursolController copy()
	{
		CursolController result = new CursolController();
		result.m_min = m_min;
		result.m_max = m_max;
		result.m_index = m_index;
		result.m_prevIndex = m_prevIndex;
		result.m_isLoop = m_isLoop;
		result.m_eCursolMove = m_eCursolMove;
		
		return result;
	}
    
    /// <summary>
	/// カーソルの値をセットする
	/// </summary>
	/// <param name="in_min">最小値</param>
	/// <param name="in_max">最大値</param>
	/// <param name="in_index">カーソル値</param>
	/// <param name="in_isLoop">ループするかどうか</param>
	public void setData( int in_min, int in_max, bool in_isLoop, int in_index = -1 )
	{
		m_min = in_min;
		m_max = in_max;
		
		// With no index (-1), the cursor resets to m_min and m_prevIndex keeps its old value. With
		// an index, m_prevIndex ends as m_max - 1 when the index is at or below m_min, and as
		// m_min otherwise.
		if( in_index == -1 )
		{
			m_index = m_min;
		}
		else
		{
			m_prevIndex = m_index;
			m_index = in_index;
		}

		
		if( in_index != -1 )
		{
			if( m_index <= m_min )
			{
				m_prevIndex = m_max - 1;
			}
			else if( m_index >= m_max - 1 )
			{
				m_prevIndex = m_min;
			}
			else
			{
				m_prevIndex = m_min;
			}
		}
		
		m_isLoop = in_isLoop;
		m_eCursolMove = ECursolMove.NONE;
	}

	public int Index
	{
		get{ return m_index; }
		set
		{
			// Example with range 0 to 5: 3 is kept, while 5 or -1 becomes 0.
			if( value < m_min || value >= m_max )
			{
				m_index = m_min;
			}
			else
			{
				m_index = value;
			}
		}
	}

	/// <summary>
	/// カーソルのインデックスをインクリメントする
	/// </summary>
	public void advanceCursol()
	{
		m_eCursolMove = ECursolMove.ADD_MOVE;
		m_prevIndex = m_index;
		m_index++;
		
		// With range 0 to 3 at index 2: looping gives 0, otherwise the cursor stays at 2.
		if( isOverCheck( m_index ) == true )
		{
			if( m_isLoop == true ){
				Index = m_min;
			}else{
				Index = m_max - 1;
			}
		}
	}

	/// <summary>
	/// カーソルのインデックスを 1 引く
	/// </summary>
	public void prevCursol()
	{
		m_eCursolMove = ECursolMove.SUB_MOVE;
		m_prevIndex = m_index;
		m_index--;
		// With range 0 to 3 at index 0: looping gives 2, otherwise the cursor stays at 0.
		if( isOverCheck( m_index ) == true)
		{
			if( m_isLoop == true )
			{
				Index = m_max - 1;
			}else{
				Index = m_min;
			}
		}
	}

	/// <summary>
	/// 最大値と最小値チェック用関数
	/// </summary>
	bool isOverCheck( int in_index )
	{
		bool result = false;
		
		if( in_index >= m_max){
			result = true;
		}else if( in_index < m_min ){
			result = true;
		}
		
		return result;
	}
}
