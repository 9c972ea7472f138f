/// <summary>
/// ウェブビューのURLを管理するクラス
/// </summary>
public class UrlWebViewDataManager : DataBase.ManagerBase< UrlWebViewDataManager, UrlWebViewData >
{
	public UrlWebViewDataManager( ) : base( "url_web_views", 1, "name" ) { }

	/// <summary>
	/// Each getter passes a fixed row name to GetUrl, and the flag picks between the development
	/// URL and the release URL.
	/// </summary>
	public static string GetLoginAfter( bool _isDevelop ) { return GetUrl( "LOGIN_AFTER", _isDevelop ); }
	public static string GetLoginBonus( bool _isDevelop ) { return GetUrl( "LOGIN_BONUS", _isDevelop ); }
	public static string GetTopNews( bool _isDevelop ) { return GetUrl( "TOP_NEWS", _isDevelop ); }
	public static string GetRanking( bool _isDevelop ) { return GetUrl( "RANKING", _isDevelop ); }
	public static string GetTrade( bool _isDevelop ) { return GetUrl( "TRADE", _isDevelop ); }
	public static string GetSupport( bool _isDevelop ) { return GetUrl( "SUPPORT", _isDevelop ); }
	public static string GetSurvey( bool _isDevelop ) { return GetUrl( "SURVEY", _isDevelop ); }

	private static string GetUrl( string _name, bool _isDevelop )
	{
		UrlWebViewData data = Get( _name );
		if( data == null )
		{
			return string.Empty;
		}
		// For example, GetRanking(true) returns url_develop from the RANKING row, and
		// GetRanking(false) returns its url.
		return _isDevelop ? data.url_develop : data.url;
	}
}
