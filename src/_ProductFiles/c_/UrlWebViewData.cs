/*
 * Serializable record of a web-view page, found by name, holding production and development URLs
 * that SerializeHelper fills in when the record is deserialized.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// ウェブビューで開くページのURL（name で引く、開発用と本番用）
/// </summary>
[Serializable]
public class UrlWebViewData : DataBase.DataBasis
{
	public readonly string name;
	public readonly string url;			// 本番
	public readonly string url_develop;	// 開発

	//キャスト用
	private UrlWebViewData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected UrlWebViewData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
