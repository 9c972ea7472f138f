/*
 * A hometown with its region, area and name. After loading, AfterSetup links it to its AreaData
 * and to that area's BlockData; both links are left out of binary and JSON serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class HometownData : DataBase.DataBasis 
{
	public readonly int  id;
	public readonly DataBase.Region region_id;
	public readonly int  area_id;
	public readonly string name;
	[NonSerialized, JsonNonSerialized]
	public AreaData areaData;
	[NonSerialized, JsonNonSerialized]
	public BlockData blockData;
	//キャスト用
	private HometownData(){}
	
	//逆シリアライズ用コンストラクタ
	protected HometownData( SerializationInfo info, StreamingContext context){ SerializeHelper.Constructor( this, info, context ); }
	
	public override void AfterSetup ()
	{
		base.AfterSetup ();
		// AreaDataManager must already be loaded; a null area here would make the next line throw.
		areaData = AreaDataManager.Get( area_id );
		blockData = areaData.blockData;
	}
}
