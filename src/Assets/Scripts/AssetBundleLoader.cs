/*
 * Singleton with nothing to download: CheckAssetBundles reports success at once, and bundles are
 * read from persistentDataPath. ResourceLoaderCache calls LoadAssetBundleFromLocal on its first
 * request for a label.
 */
using System.IO;
using UnityEngine;
using DataBase;

/// <summary>
/// アセットバンドルの確認と読み込み
/// アセットバンドルは絵や音のデータなので、確認は成功扱いで、端末に無いものは空のバンドルを読み込む
/// </summary>
public class AssetBundleLoader
{
	/// <summary>
	/// 確認終了時のコールバック(_resultが0以外で成功)
	/// </summary>
	public delegate void Callback(int _result, string _error);

	static AssetBundleLoader instance;

	public static AssetBundleLoader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AssetBundleLoader();
			}
			return instance;
		}
	}

	/// <summary>
	/// 最後の確認のステータスコード(Network.StatusCode)
	/// </summary>
	public int statusCode;

	/// <summary>
	/// アセットバンドルを確認する(ダウンロードする物は無いので成功)
	/// </summary>
	public void CheckAssetBundles(Callback callback)
	{
		statusCode = (int)Network.StatusCode.Success;
		// A result of 1 means success to Callback, and the callback runs synchronously before
		// CheckAssetBundles returns.
		callback(1, null);
	}

	/// <summary>
	/// 端末に保存されたアセットバンドルを読み込む
	/// </summary>
	public AssetBundle LoadAssetBundleFromLocal(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		// A missing file is read as an empty byte array, so the file read itself does not fail.
		return AssetBundle.CreateFromMemoryImmediate(File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
	}

	/// <summary>
	/// 接続先のダウンロードファイル名
	/// </summary>
	public string GetDownloadFileName(AssetBundleData data)
	{
		return Settings.Instance.ForDevelopment ? data.dev_download_file : data.manage_download_file;
	}
}
