/*
 * Holds a tutorial team lineup in two forms. The serialized form is the nullable ids
 * user_footballer_id1 to 10 plus the keeper id. The working form is fieldPlayers and goalKeeper,
 * which are not serialized. ParamToWork converts nullable ids to longs, with 0 meaning an empty
 * slot. WorkToParam converts back, turning 0 into null, so edits made to the work copy must go
 * through WorkToParam before the team is serialized again.
 */
using UnityEngine;

[JsonSerializable]
public class TutorialTeamData : IDataAfterSetup
{
	public int                          id                            ;
	public int                          emblem_id                     ;
	public int                          formation_id                  ;
	public string                       name                          ;
	public System.Nullable<long>		user_footballer_id1           ;
	public System.Nullable<long>		user_footballer_id2           ;
	public System.Nullable<long>		user_footballer_id3           ;
	public System.Nullable<long>		user_footballer_id4           ;
	public System.Nullable<long>		user_footballer_id5           ;
	public System.Nullable<long>		user_footballer_id6           ;
	public System.Nullable<long>		user_footballer_id7           ;
	public System.Nullable<long>		user_footballer_id8           ;
	public System.Nullable<long>		user_footballer_id9           ;
	public System.Nullable<long>		user_footballer_id10          ;
	public System.Nullable<long>		user_footballer_id_keeper     ;

	[JsonNonSerialized]
	public long                    goalKeeper                    ;
	
	[JsonNonSerialized]
	public long[]                  fieldPlayers                  = new long[10];
	
	public void AfterSetup()
	{
		ParamToWork();
	}
	
	public void AfterSetupTradeOut()
	{
		ParamToWork(true);
	}
	
	public void AfterSetupCupTradeOut()
	{
		ParamToWorkCup(true);
	}
	
	public void ParamToWork( bool trade_out = false )
	{
		// Slot order is fixed: user_footballer_id1 goes to index 0, through user_footballer_id10
		// at index 9.
		fieldPlayers =
			new long[] {
			ToLong( user_footballer_id1 ),
			ToLong( user_footballer_id2 ),
			ToLong( user_footballer_id3 ),
			ToLong( user_footballer_id4 ),
			ToLong( user_footballer_id5 ),
			ToLong( user_footballer_id6 ),
			ToLong( user_footballer_id7 ),
			ToLong( user_footballer_id8 ),
			ToLong( user_footballer_id9 ),
			ToLong( user_footballer_id10 )
		} ;
		goalKeeper =
			ToLong( user_footballer_id_keeper ) ;
	}
	
	public void ParamToWorkCup( bool trade_out = false )
	{
		fieldPlayers =
			new long[] {
				ToLong( user_footballer_id1 ),
				ToLong( user_footballer_id2 ),
				ToLong( user_footballer_id3 ),
				ToLong( user_footballer_id4 ),
				ToLong( user_footballer_id5 ),
				ToLong( user_footballer_id6 ),
				ToLong( user_footballer_id7 ),
				ToLong( user_footballer_id8 ),
				ToLong( user_footballer_id9 ),
				ToLong( user_footballer_id10 )
		} ;
		goalKeeper =
			ToLong( user_footballer_id_keeper ) ;
	}
	
	public void WorkToParam()
	{
		// Indices 0 to 9 map back to ids 1 to 10 in order, so fieldPlayers must hold at least ten
		// entries or this throws.
		user_footballer_id1 = ToLongNull( fieldPlayers[0] ) ;
		user_footballer_id2 = ToLongNull( fieldPlayers[1] ) ;
		user_footballer_id3 = ToLongNull( fieldPlayers[2] ) ;
		user_footballer_id4 = ToLongNull( fieldPlayers[3] ) ;
		user_footballer_id5 = ToLongNull( fieldPlayers[4] ) ;
		user_footballer_id6 = ToLongNull( fieldPlayers[5] ) ;
		user_footballer_id7 = ToLongNull( fieldPlayers[6] ) ;
		user_footballer_id8 = ToLongNull( fieldPlayers[7] ) ;
		user_footballer_id9 = ToLongNull( fieldPlayers[8] ) ;
		user_footballer_id10 = ToLongNull( fieldPlayers[9] ) ;
		user_footballer_id_keeper = ToLongNull( goalKeeper ) ;
	}

	/// <summary>
	/// Example: null becomes 0, and 42 stays 42.
	/// </summary>
	private static long ToLong(System.Nullable<long> val)
	{
		if(val.HasValue)
		{
			return val.Value;
		}
		
		return 0;
	}

	/// <summary>
	/// Inverse of ToLong: 0 becomes null and 42 stays 42. A real id of 0 therefore cannot be
	/// stored.
	/// </summary>
	private static System.Nullable<long> ToLongNull(long val)
	{
		if(val != 0)
		{
			return val;
		}
		
		return null;
	}
	
	//----------------メソッド----------------//
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	
	/// <summary>
	/// Sets formation_id to 1 and fills the work copy from the id fields; returns this so it can be
	/// chained.
	/// </summary>
	public TutorialTeamData SetTest()
	{
		formation_id = 1;
		AfterSetup();
		
		return this;
	}
	
	public object Clone()
	{
		TutorialTeamData clone = new TutorialTeamData();
		clone.CopyFrom( this );
		
		return clone;
	}
	
	/// <summary>
	/// Nullable ids are value types, so assigning them copies the values directly.
	/// </summary>
	public void CopyFrom( TutorialTeamData src )
	{
		this.id = src.id;
		this.emblem_id = src.emblem_id;
		this.formation_id = src.formation_id;
		this.name = src.name;
		this.user_footballer_id1 = src.user_footballer_id1;
		this.user_footballer_id2 = src.user_footballer_id2;
		this.user_footballer_id3 = src.user_footballer_id3;
		this.user_footballer_id4 = src.user_footballer_id4;
		this.user_footballer_id5 = src.user_footballer_id5;
		this.user_footballer_id6 = src.user_footballer_id6;
		this.user_footballer_id7 = src.user_footballer_id7;
		this.user_footballer_id8 = src.user_footballer_id8;
		this.user_footballer_id9 = src.user_footballer_id9;
		this.user_footballer_id10 = src.user_footballer_id10;
		this.user_footballer_id_keeper = src.user_footballer_id_keeper;
		
		int i = 0;
		// Copies element by element into this object's own array, so the clone never shares src's
		// array. The loop length comes from this.fieldPlayers, so src.fieldPlayers must be at
		// least as long.
		for (i = 0; i < fieldPlayers.Length; ++i)
		{
			this.fieldPlayers[i] = src.fieldPlayers[i];
		}
		this.goalKeeper = src.goalKeeper;
		
	}
}
