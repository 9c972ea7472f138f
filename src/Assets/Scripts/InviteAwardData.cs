/*
 * An invitation reward: its type, the footballer or item granted, the count and the count needed
 * to earn it. Unlike most records here, its fields are writable.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class InviteAwardData : DataBase.DataBasis
{
	public int			id;				// 企画ID
	public int			type_id;		// タイプ
	public string		description;	// 説明文
	public int			footballer_id;	// 選手ID
	public int			item_id;		// アイテムID
	public int			cnt;			// 個数
	public int			condition_cnt;	// 条件個数
	
	//キャスト用
	private InviteAwardData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected InviteAwardData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	public override void AfterSetup ()
	{
		// Adds nothing beyond the base setup.
		base.AfterSetup ();
	}
}
