/*
 * Holds the rarities rows: a name, a generation weight, the parameter range and a reward message.
 * The manager can pick a rarity at random in proportion to generate_rate.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using CsvHelperEx;
using DataBase;

[Serializable]
public class RarityData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int generate_rate;
	public readonly int parameter_min_value;
	public readonly int parameter_max_value;
	public readonly string reward_msg;

	RarityData() {}
	protected RarityData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}
}

#region Manager
public class RarityDataManager : ManagerBase<RarityDataManager, RarityData>
{
    public RarityDataManager() : base("rarities"){}

    #region Get Custom
	
	/// <summary>
	/// A weighted draw that is an instance method, unlike the static lookups in the other managers.
	/// With rates 70, 25 and 5 the total is 100. A draw of 80 gives 80-70=10, then 10-25=-15, so
	/// the second row is picked. If every weight is 0, Next(0) returns 0, the value never goes
	/// below 0, and the method returns null.
	/// </summary>
	public RarityData	GetRandom(System.Random random)
	{
		int generate_rate_max = 0;
		foreach(RarityData it in AllData)
		{
			generate_rate_max += it.generate_rate;
		}
		
		int rand = random.Next(generate_rate_max);
		foreach(RarityData it in AllData)
		{
			rand -= it.generate_rate;
			if( rand < 0 ){
				return it;
			}
		}
		return null;
	}
	
    #endregion
}
#endregion
