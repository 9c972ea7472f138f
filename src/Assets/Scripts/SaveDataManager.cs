/*
 * Keeps one lazily created SaveData and stores it as XML in the app's persistent data folder. The
 * first GetInstance or Data access builds the manager and loads the file, then copies the sound
 * flags into Sound. If the file is absent or unreadable, the field defaults are used instead. Save
 * writes whatever Data holds at that moment, so callers change fields on Data and then call Save.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 端末に保存するデータ（Application.persistentDataPath のファイル）.
/// </summary>
public class SaveDataManager
{
	/// <summary>
	/// 保存する内容.
	/// </summary>
	public class SaveData
	{
		public int frame_rate = 60;				// フレームレート
		public bool makeUserData = false;		// ユーザーを作ったか（一度ゲームを開始したか）
		public bool soundBgmEnable = true;
		public bool soundSeEnable = true;

		// 未完了の Google Play 課金（レシート再送用）
		public string shop_signature;
		public string shop_package_name;
		public string shop_order_id;
		public string shop_product_id;
		public string shop_developer_payload;
		public string shop_purchase_time;
		public string shop_purchase_state;
		public string shop_purchase_token;
	}

	private const string FILE_NAME = "savedata.xml";

	private static SaveDataManager instance = null;

	private SaveData data = null;

	public static SaveDataManager GetInstance()
	{
		if (instance == null)
		{
			instance = new SaveDataManager();
			instance.Load();
		}
		return instance;
	}

	public static SaveData Data
	{
		get { return GetInstance().data; }
	}

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	private void Load()
	{
		// Defaults are set before reading, so data is never null, and a file that fails to
		// deserialize leaves these defaults in place.
		data = new SaveData();
		if (File.Exists(FilePath))
		{
			try
			{
				using (FileStream stream = File.OpenRead(FilePath))
				{
					data = (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(stream);
				}
			}
			catch (Exception e)
			{
				Debug.LogError("[SaveDataManager] load failed: " + e.Message);
			}
		}
		Sound.EnableBgm = data.soundBgmEnable;
		Sound.EnableSe = data.soundSeEnable;
	}

	/// <summary>
	/// ファイルに書き込む.
	/// </summary>
	public static void Save()
	{
		using (FileStream stream = File.Create(FilePath))
		{
			new XmlSerializer(typeof(SaveData)).Serialize(stream, Data);
		}
	}
}
