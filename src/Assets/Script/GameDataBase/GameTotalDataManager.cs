/*
 * Singleton that finds, by reflection, every concrete non-generic IManagerBase type in this
 * assembly and drives them all together. LoadAll reads the stored masters, CheckUpdateAll compares
 * table versions with the server's, and SetupAll applies the server's text and then saves. Each
 * manager is fetched through its static Instance property on every enumeration. IsLoading and
 * IsSetuping are true only while the matching call runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DataBase;

/// <summary>
/// 全マスタデータ管理クラスをまとめて扱う（端末からの読み込み、サーバーのマスタでのセットアップ）
/// </summary>
public class GameTotalDataManager
{
	private static GameTotalDataManager s_instance;

	// マスタデータ管理クラスの型（ManagerBaseの派生クラス全部）
	private readonly List<Type> m_managerTypes = new List<Type>();

	private bool m_isRootBreak;

	// 地域
	public static Region Region
	{
		get { return Region.JP; }
	}

	public static GameTotalDataManager Instance
	{
		get { return GetInstance(); }
	}

	public static GameTotalDataManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new GameTotalDataManager();
		}
		return s_instance;
	}

	private GameTotalDataManager()
	{
		foreach (Type type in typeof(GameTotalDataManager).Assembly.GetTypes())
		{
			if (!type.IsAbstract && !type.ContainsGenericParameters && typeof(IManagerBase).IsAssignableFrom(type))
			{
				m_managerTypes.Add(type);
			}
		}
	}

	// 端末に保存したマスタを読み込み中
	public bool IsLoading { get; private set; }

	// サーバーのマスタでセットアップ中
	public bool IsSetuping { get; private set; }

	// 全マスタデータ管理クラス（解放されていれば作り直す）
	private IEnumerable<IManagerBase> Managers
	{
		get
		{
			foreach (Type type in m_managerTypes)
			{
				// FlattenHierarchy lets the lookup find a public static Instance declared on a
				// base class such as ManagerBase. Every listed type needs one, or GetValue is
				// called on a null PropertyInfo.
				PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
				yield return (IManagerBase)instance.GetValue(null, null);
			}
		}
	}

	/// <summary>
	/// 端末に保存した全マスタを読み込む
	/// </summary>
	public void LoadAll()
	{
		IsLoading = true;
		// レコードのセットアップで他のテーブルを引くものがあるので、全部読んだ後にもう一度読む
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (IManagerBase manager in Managers)
			{
				manager.Load();
			}
		}
		IsLoading = false;
	}

	/// <summary>
	/// サーバーのマスタバージョンと比べ、更新するテーブルがあればtrue
	/// </summary>
	public bool CheckUpdateAll(Dictionary<string, int> versions)
	{
		foreach (IManagerBase manager in Managers)
		{
			int version;
			// Only tables that the server lists are compared. A table missing from versions never
			// asks for an update, and the first mismatch returns at once.
			if (versions.TryGetValue(manager.DatabaseName, out version) && manager.MasterVersion != version)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// サーバーから受け取ったマスタでセットアップし、端末に保存する
	/// </summary>
	public void SetupAll(Dictionary<string, int> versions, Dictionary<string, string> datas)
	{
		IsSetuping = true;
		// レコードのセットアップで他のテーブルを引くものがあるので、全部セットアップした後にもう一度セットアップして保存する
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (IManagerBase manager in Managers)
			{
				string text;
				// Save runs only on the second pass and only when Setup succeeded. versions must
				// contain every key that datas has, because its indexer throws on a missing key.
				if (datas.TryGetValue(manager.DatabaseName, out text) && manager.Setup(text, versions[manager.DatabaseName]) && pass == 1)
				{
					manager.Save();
				}
			}
		}
		IsSetuping = false;
	}

	public bool getRootBreak()
	{
		return m_isRootBreak;
	}

	public void setRootBreak(bool isRootBreak)
	{
		m_isRootBreak = isRootBreak;
	}
}
