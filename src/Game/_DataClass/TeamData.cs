/*
 * Keeps a team lineup in two forms. Nullable slot ids go to and from JSON, and work arrays
 * (goalKeeper, fieldPlayers, subPlayers, reserves) use 0 for an empty slot. AfterSetup and its
 * trade-out, cup and legend variants rebuild the work arrays from the slots, and WorkToParam
 * writes them back, turning 0 into null. Reserves are built only for the signed-in user, from the
 * owned footballers in GameStateManager that are not already placed. Edits to the work arrays
 * reach the slots only after WorkToParam runs.
 */
using System ;
using System.Collections.Generic ;

/// <summary>
/// つくったチーム情報
/// 編成に使えるフットボーラーだけのため、owned_footballerでは存在しない可能性があるのでケアであります
/// </summary>
[JsonSerializable]
public class TeamData : IDataAfterSetup
{
	public int user_id ;
	public int formation_id ;
	/// <summary>
	/// The lineup has ten field slots, one keeper slot and five bench slots. A null slot means
	/// empty and becomes 0 in the work arrays.
	/// </summary>
	public long? user_footballer_id1 = null ;
	public long? user_footballer_id2 = null ;
	public long? user_footballer_id3 = null ;
	public long? user_footballer_id4 = null ;
	public long? user_footballer_id5 = null ;
	public long? user_footballer_id6 = null ;
	public long? user_footballer_id7 = null ;
	public long? user_footballer_id8 = null ;
	public long? user_footballer_id9 = null ;
	public long? user_footballer_id10 = null ;
	public long? user_footballer_id_keeper = null ;
	public long? user_footballer_id_bench1 = null ;
	public long? user_footballer_id_bench2 = null ;
	public long? user_footballer_id_bench3 = null ;
	public long? user_footballer_id_bench4 = null ;
	public long? user_footballer_id_bench5 = null ;
	/// <summary>
	/// Captain and star ids are copied by CopyFrom. Contains does not check them, and no work array
	/// holds them.
	/// </summary>
	public long? captain_user_footballer_id = null ;
	public long? star_player_user_footballer_id = null ;

    //WBチーム番号
    [JsonNonSerialized]
    public long? cup_number = null ;

	// ワーク用
	[JsonNonSerialized]
	public long goalKeeper = 0 ;
	/// <summary>
	/// Each ParamToWork variant replaces the field and bench arrays with new arrays of length 10
	/// and 5.
	/// </summary>
	[JsonNonSerialized]
	public long[] fieldPlayers = new long[ 10 ] ;
	[JsonNonSerialized]
	public long[] subPlayers = new long[ 5 ] ;
	/// <summary>
	/// Holds owned footballers who are not on the field, in goal or on the bench. It stays empty
	/// for a team that does not belong to the signed-in user.
	/// </summary>
	[JsonNonSerialized]
	public long[] reserves = new long[0];

	public TeamData()
	{
	}

	/// <summary>
	/// 指定の選手がチームに含まれるか
	/// </summary>
	/// <returns><c>true</c>, if contains was ised, <c>false</c> otherwise.</returns>
	/// <param name="footballerID">Footballer I.</param>
	public bool Contains( long footballerID )
	{
		// Uses lifted nullable equality, so an empty slot never matches, not even for footballerID
		// 0. Only the sixteen lineup slots are checked.
		if( footballerID == user_footballer_id1 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id2 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id3 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id4 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id5 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id6 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id7 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id8 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id9 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id10 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_keeper )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_bench1 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_bench2 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_bench3 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_bench4 )
		{
			return true ;
		}
		if( footballerID == user_footballer_id_bench5 )
		{
			return true ;
		}
		
		return false ;
	}
	
	/// <summary>
	/// ワークパラメータのセットアップ
	/// </summary>
	public void AfterSetup()
	{
        // Plain setup keeps footballers with a trade value in reserves. The TradeOut variants
        // below pass true to drop them.
        ParamToWork();
    }

    public void AfterSetupTradeOut()
    {
        ParamToWork(true);
    }

    /// <summary>
    /// Cup and legend trade-out setups also fill empty bench slots from owned footballers before
    /// they build reserves.
    /// </summary>
    public void AfterSetupCupTradeOut() {
        ParamToWorkCup(true);
    }

    public void AfterSetupLegendTradeOut()
    {
        ParamToWorkLegend(true);
    }

    /// ワークパラメータに変換
    public void ParamToWork(bool trade_out = false)
    {
        // Each call allocates fresh arrays, so a reference to fieldPlayers or subPlayers taken
        // earlier no longer follows the team.
        this.fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10),
        };
        this.goalKeeper     = ToLong(user_footballer_id_keeper) ;
        this.subPlayers     = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5),
        };

        // ベンチの空きを前に詰める
        for ( int i = subPlayers.Length - 1 , l = 0; l < i; l++) {
            // Shifts the occupied bench ids left over each 0 and keeps their order. i marks the
            // last slot still in play, and l steps back so the refilled slot is checked again.
            // Example {0,7,0,9,0}: at l=0 the array becomes {7,0,9,0,0} and i=3; at l=1 it becomes
            // {7,9,0,0,0} and i=2; the loop ends at l=2.
            if (subPlayers[l] == 0) {
                Array.Copy(subPlayers, l+1, subPlayers, l, i - l);
                subPlayers[i] = 0;
                i--;
                l--;
            }
        }
        // リザーブ選手一覧を作成
        List<long> reserves = new List<long>();
        // Reserves come from the signed-in user's owned list, so they are built only when user_id
        // matches that user. Otherwise reserves ends up as an empty array.
        if ( user_id == GameStateManager.UserId)
        {
            if (GameStateManager.OwnedFootballerData.Value != null) { 
                Debug.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach ( OwnedFootballerData owned in GameStateManager.OwnedFootballerData.Value.Values)
				{
					long footballerID = owned.id ;
					// Skips anyone already in the lineup. goalKeeper is a single id, so it is
					// compared directly instead of searched.
					if( Array.IndexOf( fieldPlayers , footballerID ) >= 0 )
					{
						continue ;
					}
					if( goalKeeper == footballerID )
					{
						continue ;
					}
					if( Array.IndexOf( subPlayers , footballerID ) >= 0 )
					{
						continue ;
					}

                    // 自分のトレードアウト情報は：条件を付けて交換不可であります
                    if (owned.trade > 0 && trade_out)
                    {
                        // When trade_out is set, a footballer whose trade value is above 0 is left
                        // out of reserves.
                        continue;
                    }

					reserves.Add( footballerID ) ;
				}
			} else {
                Debug.LogWarning("nothing owned-footballer data");
            }
        }
        // Replaces the previous reserves array, so repeat calls never accumulate entries.
        this.reserves = reserves.ToArray();
    }

    /// WBモード用　ベンチが埋まってない時はリザーブから詰める
    public void ParamToWorkCup(bool trade_out = false  ) {
        // Works like ParamToWork except that the bench is not compacted. Each empty bench slot is
        // filled, in slot order, by owned footballers not yet placed, in the order the owned list
        // yields them.
        this.fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10),
        };
        this.goalKeeper     = ToLong(user_footballer_id_keeper) ;
        this.subPlayers     = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5),
        };

        // リザーブ選手一覧を作成
        List<long> reserves = new List<long>();
        if ( user_id == GameStateManager.UserId)
        {
            if (GameStateManager.OwnedFootballerData.Value != null) { 
                Debug.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach ( OwnedFootballerData owned in GameStateManager.OwnedFootballerData.Value.Values)
				{
					long footballerID = owned.id ;
					if( Array.IndexOf( fieldPlayers , footballerID ) >= 0 )
					{
						continue ;
					}
					if( goalKeeper == footballerID )
					{
						continue ;
					}
					if( Array.IndexOf( subPlayers , footballerID ) >= 0 )
					{
						continue ;
					}
                    // 自分のトレードアウト情報は：条件を付けて交換不可であります
                    if (owned.trade > 0 && trade_out)
                    {
                        continue;
                    }

                    // header bench control
					bool found = false;
					// Takes the first bench slot that holds 0. Once all five are filled, later
					// candidates fall through to reserves. Example: bench {4,0,0,0,0}, with the
					// owned list yielding unplaced 11 then 12, becomes {4,11,12,0,0} and adds
					// nothing to reserves.
					for( int i = 0;i < subPlayers.Length;i ++ )
					{
						if( subPlayers[i] == 0 )
						{
							subPlayers[i] = footballerID;
							found = true;
							break;
						}
					}
					if( found )
					{
						continue ;
					}

					reserves.Add( footballerID ) ;
				}
			} else {
                Debug.LogWarning("nothing owned-footballer data");
            }
        }
        this.reserves = reserves.ToArray();
    }

    /// レジェンドモード用　ベンチが埋まってない時はリザーブから詰める
    public void ParamToWorkLegend(bool trade_out = false  ) {
        // Legend-mode setup. Its steps match ParamToWorkCup, including filling empty bench slots
        // before building reserves.
        this.fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10),
        };
        this.goalKeeper     = ToLong(user_footballer_id_keeper) ;
        this.subPlayers     = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5),
        };

        // リザーブ選手一覧を作成
        List<long> reserves = new List<long>();
        if ( user_id == GameStateManager.UserId)
        {
            if (GameStateManager.OwnedFootballerData.Value != null) { 
                Debug.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach ( OwnedFootballerData owned in GameStateManager.OwnedFootballerData.Value.Values)
				{
					long footballerID = owned.id ;
					if( Array.IndexOf( fieldPlayers , footballerID ) >= 0 )
					{
						continue ;
					}
					if( goalKeeper == footballerID )
					{
						continue ;
					}
					if( Array.IndexOf( subPlayers , footballerID ) >= 0 )
					{
						continue ;
					}
                    // 自分のトレードアウト情報は：条件を付けて交換不可であります
                    if (owned.trade > 0 && trade_out)
                    {
                        continue;
                    }

                    // header bench control
					bool found = false;
					for( int i = 0;i < subPlayers.Length;i ++ )
					{
						if( subPlayers[i] == 0 )
						{
							subPlayers[i] = footballerID;
							found = true;
							break;
						}
					}
					if( found )
					{
						continue ;
					}

					reserves.Add( footballerID ) ;
				}
			} else {
                Debug.LogWarning("nothing owned-footballer data");
            }
        }
        this.reserves = reserves.ToArray();
    }


    /// パラメータに変換
    public void WorkToParam()
	{
		// Expects fieldPlayers to hold at least 10 entries and subPlayers at least 5, as the setup
		// methods create them. A 0 in any work slot becomes null.
		this.user_footballer_id1        = ToLongNull( fieldPlayers[0] );
		this.user_footballer_id2        = ToLongNull( fieldPlayers[1] );
		this.user_footballer_id3        = ToLongNull( fieldPlayers[2] );
		this.user_footballer_id4        = ToLongNull( fieldPlayers[3] );
		this.user_footballer_id5        = ToLongNull( fieldPlayers[4] );
		this.user_footballer_id6        = ToLongNull( fieldPlayers[5] );
		this.user_footballer_id7        = ToLongNull( fieldPlayers[6] );
		this.user_footballer_id8        = ToLongNull( fieldPlayers[7] );
		this.user_footballer_id9        = ToLongNull( fieldPlayers[8] );
		this.user_footballer_id10       = ToLongNull( fieldPlayers[9] );
		this.user_footballer_id_keeper  = ToLongNull( goalKeeper );
		this.user_footballer_id_bench1  = ToLongNull( subPlayers[0] );
		this.user_footballer_id_bench2  = ToLongNull( subPlayers[1] );
        this.user_footballer_id_bench3  = ToLongNull( subPlayers[2] );
        this.user_footballer_id_bench4  = ToLongNull( subPlayers[3] );
        this.user_footballer_id_bench5  = ToLongNull( subPlayers[4] );
        // Writing the slots back also sets cup_number to null, because ToLongNull(0) returns null.
        // Call SetCupNumber again afterwards if the number must be kept.
        this.cup_number                 = ToLongNull( 0 ) ;
	}

	//--------------------------------
	// ワーク管理系
	//--------------------------------

	/// Long形式の値に変換
	private static long ToLong( long ? val )
	{
		// A null slot becomes 0, the empty marker of the work arrays.
		if( val.HasValue == true )
		{
			return val.Value ;
		}
		return 0 ;
	}

	/// NULL型でNULLにするのはゼロの時にする。
	private static long? ToLongNull( long val )
	{
		// This is the inverse of ToLong, so an empty slot stays null through ParamToWork followed
		// by WorkToParam. An id of 0 cannot be stored.
		if( val == 0 )
		{
			return null ;
		}
		return val ;
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}

	/// <summary>
	/// テストチームを入れる
	/// </summary>
	/// <returns>The test.</returns>
	public TeamData SetTest()
	{
		// Every slot is still null, so after AfterSetup all field, keeper and bench work entries
		// are 0. Reserves stays empty unless user_id matches the signed-in user.
		this.formation_id = 1 ;

		AfterSetup() ;

		return this ;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		// Builds the new team through CopyFrom, so the new instance has its own work arrays rather
		// than sharing the source's.
		TeamData newInfo = new TeamData() ;
		newInfo.CopyFrom( this ) ;
		
		return newInfo ;
	}

	/// <summary>
	/// コピー
	/// </summary>
	public void CopyFrom( TeamData src )
	{
		this.user_id = src.user_id ;
		this.formation_id = src.formation_id ;
		this.user_footballer_id1 = src.user_footballer_id1 ;
		this.user_footballer_id2 = src.user_footballer_id2 ;
		this.user_footballer_id3 = src.user_footballer_id3 ;
		this.user_footballer_id4 = src.user_footballer_id4 ;
		this.user_footballer_id5 = src.user_footballer_id5 ;
		this.user_footballer_id6 = src.user_footballer_id6 ;
		this.user_footballer_id7 = src.user_footballer_id7 ;
		this.user_footballer_id8 = src.user_footballer_id8 ;
		this.user_footballer_id9 = src.user_footballer_id9 ;
		this.user_footballer_id10 = src.user_footballer_id10 ;
		this.user_footballer_id_keeper = src.user_footballer_id_keeper ;
		this.user_footballer_id_bench1 = src.user_footballer_id_bench1 ;
		this.user_footballer_id_bench2 = src.user_footballer_id_bench2 ;
		this.user_footballer_id_bench3 = src.user_footballer_id_bench3 ;
		this.user_footballer_id_bench4 = src.user_footballer_id_bench4 ;
		this.user_footballer_id_bench5 = src.user_footballer_id_bench5 ;
		this.captain_user_footballer_id = src.captain_user_footballer_id ;
		this.star_player_user_footballer_id = src.star_player_user_footballer_id ;
        this.cup_number = src.cup_number ;
		
        // Copies the work arrays element by element into this instance's existing arrays, using
        // this side's lengths, so the source arrays must be at least as long. reserves is not
        // copied and keeps its current value.
        int i = 0 ;
        i = 0 ;
		for( ;i < fieldPlayers.Length; i++ )
		{
			fieldPlayers[ i ] = src.fieldPlayers[ i ] ;
		}
        i = 0 ;
		for( ;i < subPlayers.Length; i++ )
		{
			subPlayers[ i ] = src.subPlayers[ i ] ;
		}
		this.goalKeeper = src.goalKeeper ;
    }

    /// カップ番号を設定
    public void SetCupNumber( long _cup_number) {
        // An argument of 0 clears the cup number to null.
        cup_number =  ToLongNull( _cup_number);
    }
}
