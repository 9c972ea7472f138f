/*
 * Names the two gacha groups that an eleven-draw gacha draws from, a high slot and a low slot,
 * keyed by the gacha id.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class GachaElevensData : DataBase.DataBasis 
{
	public readonly int		id;							//ガチャID
	public readonly int		gacha_group_id_high;		//一回プレミアムガチャ枠
	public readonly int		gacha_group_id_low;			//一回スドコガチャ枠
	
	//キャスト用
	private GachaElevensData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected GachaElevensData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
