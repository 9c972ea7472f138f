/*
 * At Start, scans the cached campaign asset bundle for footballer_girl_fin1 to
 * footballer_girl_fin10 up to the first missing name. It then adds a ResourceLoader for a random
 * earlier index, releases the cache entry and removes this component.
 */
using UnityEngine;


using System;

public class TeamGirlLoader : MonoBehaviour {
	private const int MAX_INDEX = 10;

	public string resourceNamePattern = "footballer_girl_fin{0}";
	// Use this for initialization
	void Start () {
        AssetBundle _bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel()).bundle;
        if (_bundle != null) 
        {
            for( int i = 1; i <= MAX_INDEX; ++i )
            {
                if( _bundle.Contains( string.Format(resourceNamePattern,i) ) == false )
				{
					if( i > 1 )
					{
						// Random.Range with ints excludes its upper bound: if names 1–4 exist and
						// 5 is missing, an index from 1 to 4 is picked; if all ten exist, no
						// loader is added.
						int index = UnityEngine.Random.Range( 1, i );
						ResourceLoader loader = gameObject.AddComponent<ResourceLoader>();
						loader.assetBundleType = AssetBundleData.Type.CAMPAIGN;
						loader.resFolder = string.Empty;
						loader.resName = string.Format(resourceNamePattern,index);
						loader.searchMaterialName = "LoadingGirlMat";
						loader.searchInChildren = false;
					}
					break;
				}
            }
            ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel());
        }	
		Destroy(this);
	}
}
