/*
 * Sets the gacha background texture from the cached gacha asset bundle and tiles it. An empty name
 * falls back to resourceName. Nothing happens unless the bundle is in the cache, and that cache
 * entry is released once the loader component is attached.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour
{
	public string resourceName = "";
	public Material materialObject;
	public float tiling = 5f; 

	public void SetBGImage(string resName)
	{
		// 指定ファイル名がなければ初期値で上書きする
		if (string.IsNullOrEmpty(resName) == true)
		{
			resName = resourceName;
		}

		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.GACHA.GetLabel()).bundle;
		if (bundle != null)
		{
			// テクスチャ変更
			ResourceLoader res = gameObject.AddComponent<ResourceLoader>();
			res.assetBundleType = AssetBundleData.Type.GACHA;
			res.resFolder = "";
			res.resName = resName;
			res.searchMaterialName = "ItemGachaBG";
			res.searchInChildren = false;
			// The loader looks only on this object, not its children, for the material named
			// ItemGachaBG.
			res.shareSameMaterial = false;

			// タイリング調整
			materialObject.mainTextureScale = new Vector2(tiling, tiling);
            
            //キャッシュ解放
            ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.GACHA.GetLabel());
		}
	}
}
