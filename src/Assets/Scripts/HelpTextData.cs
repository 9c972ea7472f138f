using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class HelpTextData : DataBase.DataBasis 
{
	/// <summary>
	/// HelpTextの画像ファイル格納パス
	/// </summary>
	public static readonly string IMAGE_PATH = "Help/";
	
	/// <summary>
	/// HelpTextのタイプ分け
	/// </summary>
	public enum TYPE
	{
		/// <summary>
		/// Members take 0 to 3 in declaration order. Inserting a member shifts the numbers that
		/// later members stand for.
		/// </summary>
		NONE,	// なし
		TEXT,	// テキスト
		IMAGE,	// 画像
		SPACE,	// スペース
	}
	
	/// <summary>
	/// 個別ID
	/// </summary>
	public readonly int		id;
	
	/// <summary>
	/// HelpID
	/// </summary>
	public readonly int		help_id;
	
	/// <summary>
	/// テキストタイプ
	/// </summary>
	public readonly HelpTextData.TYPE type;
	
	/// <summary>
	/// テキスト文字列
	/// </summary>
	public readonly string	text;
	
	/// <summary>
	/// 画像ファイル名
	/// </summary>
	public readonly string	image;
	
	/// <summary>
	/// スペース指定
	/// </summary>
	public readonly int		space;
	
	//キャスト用
	private HelpTextData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected HelpTextData( SerializationInfo info, StreamingContext context)
	{
		// SerializeHelper fills the fields, the enum type included.
		SerializeHelper.Constructor( this, info, context );
	}
}
