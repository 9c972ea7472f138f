/// <summary>
/// 経験値獲得情報
/// </summary>
[JsonSerializable]
public class OwnedFootballerExperienceData
{
	/// <summary>
	/// user_footballer id
	/// </summary>
	public long user_footballer_id ;

	/// <summary>
	/// 入手経験値
	/// </summary>
	public int experience ;

	/// <summary>
	/// Leaves both fields at zero; the two-argument form sets them directly.
	/// </summary>
	public OwnedFootballerExperienceData()
	{
	}

	public OwnedFootballerExperienceData( long user_footballer_id , int experience )
	{
		this.user_footballer_id = user_footballer_id ;
		this.experience = experience ;
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}
}
