/*
 * On Start, gets the bundle for assetBundleType through ResourceLoaderCache, loads resFolder +
 * resName from it, and puts the texture on renderers whose material name matches. The get and
 * release calls are paired so that the cache's reference count returns to its earlier value.
 */
using UnityEngine;

/// <summary>
/// アセットバンドルのテクスチャを、名前で探したマテリアルに貼る. 有効になった時（Start）に読む.
/// </summary>
public class ResourceLoader : MonoBehaviour
{
	public AssetBundleData.Type assetBundleType;		// 読むアセットバンドル
	public string resFolder = string.Empty;				// テクスチャのフォルダ
	public string resName = string.Empty;				// テクスチャ名
	public string searchMaterialName = string.Empty;	// 貼り替えるマテリアル名
	public bool searchInChildren = true;				// 子のレンダラーも探す
	public bool shareSameMaterial = true;				// 同じマテリアルを使うもの全部を変える

	public void Start()
	{
		string label = assetBundleType.GetLabel();
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(label).bundle;
		Texture texture = null;
		if (bundle != null)
		{
			texture = bundle.Load(resFolder + resName) as Texture;
		}
		// The release comes before the null check, so the count taken above is given back even
		// when loading fails.
		ResourceLoaderCache.Instance.releaseCacheData(label);
		if (texture == null)
		{
			Debug.LogWarning("ResourceLoader not found " + resFolder + resName);
			return;
		}

		Renderer[] renderers = searchInChildren ? GetComponentsInChildren<Renderer>(true) : new Renderer[] { GetComponent<Renderer>() };
		foreach (Renderer renderer in renderers)
		{
			// This is a prefix match, so an instanced material named "Foo (Instance)" still
			// matches "Foo".
			if (renderer == null || renderer.sharedMaterial == null || !renderer.sharedMaterial.name.StartsWith(searchMaterialName))
			{
				continue;
			}
			// Changing sharedMaterial affects the material asset seen by every renderer that uses
			// it, while material gives this renderer its own copy.
			if (shareSameMaterial)
			{
				renderer.sharedMaterial.mainTexture = texture;
			}
			else
			{
				renderer.material.mainTexture = texture;
			}
		}
	}
}
