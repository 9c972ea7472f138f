/*
 * Singleton that shares one AssetBundle per label among its users, counts getCacheData calls, and
 * unloads the bundle at the matching last release.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットバンドルを名前事に参照カウントで保持する
/// </summary>
public class ResourceLoaderCache
{
	/// <summary>
	/// 保持しているアセットバンドル
	/// </summary>
	public class CacheData
	{
		public AssetBundle bundle;
		public int count;
	}

	static ResourceLoaderCache instance;

	readonly Dictionary<string, CacheData> cache = new Dictionary<string, CacheData>();

	public static ResourceLoaderCache Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ResourceLoaderCache();
			}
			return instance;
		}
	}

	/// <summary>
	/// 取得(無ければ読み込む)、使い終わったらreleaseCacheData
	/// </summary>
	public CacheData getCacheData(string label)
	{
		CacheData data;
		if (!cache.TryGetValue(label, out data))
		{
			data = new CacheData();
			data.bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(label);
			cache.Add(label, data);
		}
		// The count rises on every get, including the first load, so each get needs exactly one
		// release.
		data.count++;
		return data;
	}

	/// <summary>
	/// 解放(誰も使っていなければアンロード)
	/// </summary>
	public void releaseCacheData(string label)
	{
		CacheData data;
		if (!cache.TryGetValue(label, out data))
		{
			return;
		}
		data.count--;
		if (data.count <= 0)
		{
			// Unload(false) frees the bundle but keeps objects already loaded from it, such as
			// assigned textures. A release for an unknown label returns above without doing
			// anything.
			data.bundle.Unload(false);
			cache.Remove(label);
		}
	}
}
