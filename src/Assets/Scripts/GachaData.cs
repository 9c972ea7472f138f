/*
 * One weighted entry in a gacha group: a footballer, a normal draw weight and a separate weight
 * for campaign periods, all loaded from serialized data.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class GachaData : DataBase.DataBasis 
{
	public readonly int id;	
	public readonly int gacha_group_id;				//ガチャグループID
	public readonly int pc_footballer_id;			//選手番号
	public readonly int weight;                     //重み
	public readonly int weight_campaign;			//重み(キャンペーン中)
	
	//キャスト用
	private GachaData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected GachaData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
