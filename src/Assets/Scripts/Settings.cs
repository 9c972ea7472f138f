/*
 * Parses the bundled JSON settings once, on first access to Instance, into a locale → server table
 * and picks a current server. Each server's API URL comes from the file unless GAME_SERVER_URL is
 * set, in which case every server gets that value; other relative URLs are joined onto the API
 * URL. Current starts as the first server of the "default" locale. LoadConfig restores a choice
 * saved in PlayerPrefs, SetConfig changes and saves it, and ResetConfig clears it. If the asset is
 * missing, All stays empty, Current null and IsReady false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリの設定（接続先サーバーの一覧と選択中のサーバーなど）.
/// 一覧はゲームに同梱の設定ファイル Resources/Settings/Settings から読む.
/// 環境変数 GAME_SERVER_URL があれば、サーバーの API の URL はその値になる.
/// 選択したリージョン・サーバーは PlayerPrefs に保存する.
/// </summary>
public class Settings
{
	public enum DEVICE_TYPE
	{
		IOS		= 1,
		ANDROID	= 2,
	}

	/// <summary>
	/// サーバー設定.
	/// </summary>
	public class SERVER_SETTING
	{
		public string LOCALE;					// リージョン（All のキー）
		public string SERVER_NAME;				// サーバー（SERVERS のキー）
		public string GAME_SERVER_NAME;			// 表示名
		public string GAME_SERVER_URL;			// API の URL
		public string NEWS_URL;					// お知らせ
		public string LEGEND_URL;
		public string UPDATE_HISTORY_URL;
		public string GET_MASTER_URL;			// 空ならAPIから取得
		public string GET_MASTER_VERSION_URL;	// 空ならAPIから取得
	}

	/// <summary>
	/// リージョン設定.
	/// </summary>
	public class LOCALE_SETTING
	{
		public string LOCALE_NAME;
		public Dictionary<string, SERVER_SETTING> SERVERS = new Dictionary<string, SERVER_SETTING>();
	}

	private const string SETTINGS_PATH		= "Settings/Settings";
	private const string ENV_SERVER_URL		= "GAME_SERVER_URL";
	private const string DEFAULT_LOCALE		= "default";
	private const string KEY_LOCALE			= "SETTINGS_LOCALE";
	private const string KEY_SERVER_NAME	= "SETTINGS_SERVER_NAME";
	private const float BASE_ASPECT_RATIO	= 960.0f / 640.0f;

	private static Settings instance = null;

	public static Settings Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Settings();
				instance.Load();
			}
			return instance;
		}
	}

	/// <summary>
	/// Set true only at the end of Load, after every locale has been parsed.
	/// </summary>
	public bool IsReady { get; private set; }
	public bool ForRelease { get; private set; }
	public bool ForDevelopment { get; private set; }
	public DEVICE_TYPE CLIENT_TYPE { get; private set; }
	public string BUNDLE_ID { get; private set; }
	public string GOOGLE_IAP_KEY { get; private set; }
	public string GCM_SENDER_IDS { get; private set; }
	public bool IsSentRoot { get; set; }						// ルート端末の通知を送ったか

	public Dictionary<string, LOCALE_SETTING> All { get; private set; }	// リージョン -> 設定（"default" を含む）
	public SERVER_SETTING Current { get; private set; }					// 選択中のサーバー

	/// <summary>
	/// 画面の縦横比の、基準（960x640）に対する比. iPad（4:3）など基準より横幅の狭い画面では 1 未満.
	/// </summary>
	public float ScreenAspectRatio
	{
		// Example: a 1024x768 screen gives 1.333 / 1.5 ≈ 0.89, and a 1136x640 screen gives 1.775 /
		// 1.5 ≈ 1.18.
		get { return ((float)Screen.width / (float)Screen.height) / BASE_ASPECT_RATIO; }
	}

	private void Load()
	{
		All = new Dictionary<string, LOCALE_SETTING>();
		TextAsset asset = Resources.Load(SETTINGS_PATH, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("[Settings] not found " + SETTINGS_PATH);
			return;
		}

		// The casts assume JSON types: the two flags must be booleans, and client_type must be a
		// string Enum.Parse accepts, such as ANDROID or 2. A missing or mistyped key throws here,
		// and IsReady stays false.
		IDictionary root = (IDictionary)MiniJSON.Json.Deserialize(asset.text);
		ForRelease		= (bool)root["for_release"];
		ForDevelopment	= (bool)root["for_development"];
		CLIENT_TYPE		= (DEVICE_TYPE)Enum.Parse(typeof(DEVICE_TYPE), (string)root["client_type"]);
		BUNDLE_ID		= (string)root["bundle_id"];
		GOOGLE_IAP_KEY	= (string)root["google_iap_key"];
		GCM_SENDER_IDS	= (string)root["gcm_sender_ids"];

		// Read once while loading; an unset or empty variable keeps each server's own url.
		string envUrl = Environment.GetEnvironmentVariable(ENV_SERVER_URL);
		IDictionary locales = (IDictionary)root["locales"];
		foreach (DictionaryEntry localeEntry in locales)
		{
			IDictionary localeData = (IDictionary)localeEntry.Value;
			LOCALE_SETTING locale = new LOCALE_SETTING();
			locale.LOCALE_NAME = (string)localeData["name"];
			foreach (DictionaryEntry serverEntry in (IDictionary)localeData["servers"])
			{
				IDictionary serverData = (IDictionary)serverEntry.Value;
				SERVER_SETTING server = new SERVER_SETTING();
				server.LOCALE			= (string)localeEntry.Key;
				server.SERVER_NAME		= (string)serverEntry.Key;
				server.GAME_SERVER_NAME	= (string)serverData["name"];
				// The API URL is assigned before the calls below because ToServerUrl prefixes
				// relative addresses with it.
				server.GAME_SERVER_URL	= string.IsNullOrEmpty(envUrl) ? (string)serverData["url"] : envUrl;
				server.NEWS_URL					= ToServerUrl(server, (string)serverData["news_url"]);
				server.LEGEND_URL				= ToServerUrl(server, (string)serverData["legend_url"]);
				server.UPDATE_HISTORY_URL		= ToServerUrl(server, (string)serverData["update_history_url"]);
				server.GET_MASTER_URL			= ToServerUrl(server, (string)serverData["get_master_url"]);
				server.GET_MASTER_VERSION_URL	= ToServerUrl(server, (string)serverData["get_master_version_url"]);
				locale.SERVERS.Add(server.SERVER_NAME, server);
			}
			All.Add((string)localeEntry.Key, locale);
		}

		// This is the start-up choice; callers use LoadConfig afterwards to apply a saved one.
		Current = GetDefault();
		IsReady = true;
	}

	// "http" で始まらないアドレスはサーバーの URL からの相対
	private static string ToServerUrl(SERVER_SETTING server, string url)
	{
		// Null or empty values are kept (an empty master URL means the API supplies it), and
		// anything starting with http, https included, is used unchanged. Otherwise the strings
		// are joined with no separator added, so "news" after a server URL ending in "api/" gives
		// one ending in "api/news".
		if (string.IsNullOrEmpty(url) || url.StartsWith("http"))
		{
			return url;
		}
		return server.GAME_SERVER_URL + url;
	}

	private SERVER_SETTING GetDefault()
	{
		// Returns the first server the "default" locale's dictionary enumerates, or null if it has
		// none. A settings file without a "default" locale makes this indexer throw
		// KeyNotFoundException.
		foreach (SERVER_SETTING server in All[DEFAULT_LOCALE].SERVERS.Values)
		{
			return server;
		}
		return null;
	}

	private SERVER_SETTING Find(string locale, string serverName)
	{
		LOCALE_SETTING localeSetting;
		SERVER_SETTING server;
		if (locale == null || serverName == null
			|| All.TryGetValue(locale, out localeSetting) == false
			|| localeSetting.SERVERS.TryGetValue(serverName, out server) == false)
		{
			return null;
		}
		return server;
	}

	/// <summary>
	/// 保存されているサーバー設定を読む. 無ければ false.
	/// </summary>
	public bool LoadConfig()
	{
		// If the saved pair no longer names a server in All, Current is left as it was and false
		// is returned.
		SERVER_SETTING server = Find(PlayerPrefs.GetString(KEY_LOCALE), PlayerPrefs.GetString(KEY_SERVER_NAME));
		if (server == null)
		{
			return false;
		}
		Current = server;
		return true;
	}

	/// <summary>
	/// サーバーを選んで保存する. 無いサーバーなら false.
	/// </summary>
	public bool SetConfig(string locale, string serverName)
	{
		SERVER_SETTING server = Find(locale, serverName);
		if (server == null)
		{
			return false;
		}
		Current = server;
		PlayerPrefs.SetString(KEY_LOCALE, locale);
		PlayerPrefs.SetString(KEY_SERVER_NAME, serverName);
		PlayerPrefs.Save();
		return true;
	}

	/// <summary>
	/// 保存したサーバー設定を消す.
	/// </summary>
	public void ResetConfig()
	{
		PlayerPrefs.DeleteKey(KEY_LOCALE);
		PlayerPrefs.DeleteKey(KEY_SERVER_NAME);
		PlayerPrefs.Save();
		Current = GetDefault();
	}

	/// <summary>
	/// ゲーム定数（端末別なら KEY_ANDROID / KEY_IOS）が 0 でなければ有効. 定数が無ければ defaultValue.
	/// </summary>
	public bool IsEnableOnGameConstant(string key, bool defaultValue = true)
	{
		// The device key is tried first: for key "X" on ANDROID the lookups are "X_ANDROID", then
		// "X". Any other CLIENT_TYPE uses "X_IOS". Any non-zero intValue counts as enabled.
		string deviceKey = key + (CLIENT_TYPE == DEVICE_TYPE.ANDROID ? "_ANDROID" : "_IOS");
		if (GameConstantDataManager.ContainsId(deviceKey))
		{
			return GameConstantDataManager.Get(deviceKey).intValue != 0;
		}
		if (GameConstantDataManager.ContainsId(key))
		{
			return GameConstantDataManager.Get(key).intValue != 0;
		}
		return defaultValue;
	}
}
