/*
 * Exposes GreetingCommentData records through the shared ManagerBase under the name
 * "greeting_comments".
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// 挨拶コメントデータを管理するクラス
/// </summary>
public class GreetingCommentDataManager : DataBase.ManagerBase< GreetingCommentDataManager, GreetingCommentData >
{
	public GreetingCommentDataManager( ) : base( "greeting_comments",1 ) { }
}
