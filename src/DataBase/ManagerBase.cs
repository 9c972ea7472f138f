using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using CsvHelperEx;

namespace DataBase
{
	/// <summary>
	/// マスタデータ管理の基底クラス（テーブル１つ分、シーンをまたいで残るシングルトン）
	/// テーブルのテキスト（JSONの行配列、またはCSV）からレコードを作り、キー列の値（文字列）で引けるようにする
	/// </summary>
	public abstract class ManagerBase<TManager, TData> : MonoBehaviour, IManagerBase
		where TManager : ManagerBase<TManager, TData>
		where TData : DataBasis
	{
		#region "定数"
		// 端末に同梱するマスタ（Resources）のパス
		private const string LOCAL_PATH = "MasterData/";
		// 端末に保存するマスタのフォルダ
		private const string SAVE_FOLDER = "MasterData";
		#endregion

		private static TManager s_instance;

		private readonly string m_name;			// テーブル名
		private readonly int m_formatVersion;	// 保存形式のバージョン
		private readonly string m_keyName;		// キーにする列
		private Dictionary<string, TData> m_datas = new Dictionary<string, TData>();
		private string m_text;					// セットアップしたテーブルのテキスト（保存用）

		protected ManagerBase(string name, int version = 1, string keyName = "id")
		{
			m_name = name;
			m_formatVersion = version;
			m_keyName = keyName;
		}

		protected ManagerBase(string name, string keyName) : this(name, 1, keyName)
		{
		}

		#region "インスタンス"
		public static TManager Instance
		{
			get { return GetInstance(); }
		}

		public static TManager GetInstance()
		{
			if (s_instance == null)
			{
				GameObject obj = new GameObject(typeof(TManager).Name);
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent<TManager>();
			}
			return s_instance;
		}

		public static bool IsExistInstance
		{
			get { return s_instance != null; }
		}
		#endregion

		#region "データ参照"
		public static int Count
		{
			get { return Instance.m_datas.Count; }
		}

		// 全レコード（テーブルの順）
		public static ICollection<TData> AllData
		{
			get { return Instance.m_datas.Values; }
		}

		public static TData[] AllDataToArray
		{
			get
			{
				TData[] array = new TData[Count];
				AllData.CopyTo(array, 0);
				return array;
			}
		}

		// 全キー
		public static ICollection<string> AllIdnt
		{
			get { return Instance.m_datas.Keys; }
		}

		// 現在のレコード（先頭）
		public static TData current
		{
			get
			{
				foreach (TData data in AllData)
				{
					return data;
				}
				return null;
			}
		}

		public static TData Get(object id)
		{
			TData data;
			if (!Instance.m_datas.TryGetValue(id.ToString(), out data))
			{
				Debug.LogError(Instance.m_name + " not found id=[" + id + "]");
				return null;
			}
			if (!data.CheckHash())
			{
				Debug.LogError(Instance.m_name + " hash error id=[" + id + "]");
			}
			return data;
		}

		public static bool ContainsId(object id)
		{
			return Instance.m_datas.ContainsKey(id.ToString());
		}
		#endregion

		#region "プロパティ"
		public string DatabaseName
		{
			get { return m_name; }
		}

		public string DatebaseNameWithLocale
		{
			get { return m_name + "_" + GameTotalDataManager.Region.ToString().ToLower(); }
		}

		public int MasterVersion { get; private set; }

		private string FilePath
		{
			get { return Path.Combine(Path.Combine(Application.persistentDataPath, SAVE_FOLDER), DatebaseNameWithLocale + ".txt"); }
		}
		#endregion

		#region "セットアップ"
		/// <summary>
		/// テーブルのテキストからレコードを作り直す。読めなければ今のデータのままfalse
		/// </summary>
		public bool Setup(string text, int version)
		{
			Dictionary<string, TData> datas = new Dictionary<string, TData>();
			try
			{
				if (text.TrimStart().StartsWith("["))
				{
					SetupJson(text, datas);
				}
				else
				{
					SetupCsv(text, datas);
				}
			}
			catch (Exception e)
			{
				Debug.LogError(m_name + " setup error: " + e.Message);
				return false;
			}

			m_datas = datas;
			m_text = text;
			MasterVersion = version;
			AfterSetup();
			return true;
		}

		/// <summary>
		/// 全レコードのセットアップ後の処理
		/// </summary>
		public virtual void AfterSetup()
		{
		}

		// JSON: [{"列名":値, ...}, ...]
		private void SetupJson(string text, Dictionary<string, TData> datas)
		{
			IList rows = MiniJSON.Json.Deserialize(text) as IList;
			if (rows == null)
			{
				throw new FormatException("not a json array");
			}
			foreach (object row in rows)
			{
				IDictionary columns = (IDictionary)row;
				TData data = (TData)Activator.CreateInstance(typeof(TData), true);
				foreach (DictionaryEntry column in columns)
				{
					SetField(data, (string)column.Key, column.Value);
				}
				data.AfterSetup();
				datas[columns[m_keyName].ToString()] = data;
			}
		}

		// CSV: １行目が列名
		private void SetupCsv(string text, Dictionary<string, TData> datas)
		{
			string[,] csv = CsvParser.Parse(text);
			Hashtable columnDic = new Hashtable();
			for (int x = 0; x < csv.GetLength(1); x++)
			{
				columnDic[csv[0, x]] = x;
			}
			for (int line = 1; line < csv.GetLength(0); line++)
			{
				string key;
				TData data;
				MakeData(csv, line, columnDic, out key, out data);
				data.AfterSetup();
				datas[key] = data;
			}
		}

		/// <summary>
		/// CSVの１行からレコードを作る（列名と同名のフィールドへ値を入れる）
		/// </summary>
		protected virtual void MakeData(string[,] csv, int line, IDictionary columnDic, out string key, out TData data)
		{
			data = (TData)Activator.CreateInstance(typeof(TData), true);
			foreach (DictionaryEntry column in columnDic)
			{
				string value = csv[line, (int)column.Value];
				if (value.Length > 0)
				{
					SetField(data, (string)column.Key, value);
				}
			}
			key = csv[line, (int)columnDic[m_keyName]];
		}

		private static void SetField(object data, string name, object value)
		{
			FieldInfo field = data.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null && value != null)
			{
				field.SetValue(data, ConvertValue(value, field.FieldType));
			}
		}

		private static object ConvertValue(object value, Type type)
		{
			if (type.IsArray)
			{
				IList values = value as IList ?? value.ToString().Split(',');
				Type elementType = type.GetElementType();
				Array array = Array.CreateInstance(elementType, values.Count);
				for (int i = 0; i < values.Count; i++)
				{
					array.SetValue(ConvertValue(values[i], elementType), i);
				}
				return array;
			}
			if (type.IsEnum)
			{
				long number;
				string name = value as string;
				if (name != null && !long.TryParse(name, out number))
				{
					return Enum.Parse(type, name, true);
				}
				return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		#endregion

		#region "セーブ＆ロード"
		// 端末へ保存（形式バージョン、マスタバージョン、テーブルのテキスト）
		public void Save()
		{
			if (m_text == null)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, m_formatVersion + "\n" + MasterVersion + "\n" + m_text);
		}

		// 端末に保存したマスタを読む
		public bool Load()
		{
			if (!File.Exists(FilePath))
			{
				return false;
			}
			string[] parts = File.ReadAllText(FilePath).Split(new char[] { '\n' }, 3);
			if (parts.Length < 3 || parts[0] != m_formatVersion.ToString())
			{
				return false;
			}
			return Setup(parts[2], int.Parse(parts[1]));
		}

		// メモリ上のデータを消す
		public void Clear()
		{
			m_datas = new Dictionary<string, TData>();
			m_text = null;
			MasterVersion = 0;
		}

		// メモリを空ける（次に使う時はLoadし直す）
		public void Reset()
		{
			Clear();
		}

		public void DeleteFile()
		{
			if (File.Exists(FilePath))
			{
				File.Delete(FilePath);
			}
		}

		// ゲームに同梱したマスタ（Resources/MasterData/テーブル名）でセットアップする
		public void LocalSetup()
		{
			TextAsset asset = Resources.Load(LOCAL_PATH + m_name, typeof(TextAsset)) as TextAsset;
			if (asset != null)
			{
				Setup(asset.text, 0);
			}
		}

		public void DumpLog()
		{
			foreach (KeyValuePair<string, TData> pair in m_datas)
			{
				Debug.Log(m_name + "[" + pair.Key + "] " + Utility.ToDefaultString(pair.Value));
			}
		}
		#endregion
	}
}
