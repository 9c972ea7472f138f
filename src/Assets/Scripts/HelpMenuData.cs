/*
 * One help menu entry: its own id, the help id it belongs to and its text, all loaded through
 * SerializeHelper.Constructor.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class HelpMenuData : DataBase.DataBasis 
{
	public readonly int		id;						//ID
	public readonly int		help_id;		//HelpID
	public readonly string	text;					//テキスト
	//キャスト用
	private HelpMenuData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected HelpMenuData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
