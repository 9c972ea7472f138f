/*
 * A greeting comment text keyed by id, filled from serialized data through
 * SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class GreetingCommentData : DataBase.DataBasis 
{
	public readonly int id;	
	public readonly string comment;
	
	//キャスト用
	private GreetingCommentData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected GreetingCommentData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
