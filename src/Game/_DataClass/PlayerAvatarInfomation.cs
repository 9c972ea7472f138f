using System ;

public class PlayerAvatarInfomation : ICloneable
{
	/// <summary>
	/// フットボーラーのID
	/// </summary>
	public int footballer_id ;

	/// <summary>
	/// CopyFrom copies into these existing objects, so a clone never shares person or uniform with
	/// its source.
	/// </summary>
	public PersonAvatarInfomation person = new PersonAvatarInfomation();
	public UniformAvatarInfomation uniform = new UniformAvatarInfomation();

	/// <summary>
	/// 背番号
	/// </summary>
	public int number = 1 ;

	public PlayerAvatarInfomation()
	{
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		PlayerAvatarInfomation newInfo = new PlayerAvatarInfomation() ;
		// footballer_id is not copied, so the clone keeps 0.
		newInfo.CopyFrom( this ) ;

		return newInfo ;
	}

	/// <summary>
	/// コピー
	/// </summary>
	public void CopyFrom( PlayerAvatarInfomation src )
	{
		// 人
		person.CopyFrom( src.person ) ;

		// ユニフォーム
		uniform.CopyFrom( src.uniform ) ;

		// 背番号
		number = src.number ;
	}
}
