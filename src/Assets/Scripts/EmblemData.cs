/*
 * Holds emblem rows and builds emblem lists from ids, from the initial-condition rows offered at
 * club creation, or from an item. Each row can load its icon texture from the ITEM asset bundle
 * held by ResourceLoaderCache.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;


public class EmblemDataManager : DataBase.ManagerBase<EmblemDataManager, EmblemData>
{
	public EmblemDataManager () : base ("emblems", 1)
	{

	}

	public static EmblemData[] MakeList (List<int> emblems)
	{
		List<EmblemData>		list = new List<EmblemData>();
		
		// Looks up each id with Get, so the result keeps the input order and repeats any duplicate
		// id.
		foreach (int cond in emblems) {
			EmblemData		data = Get (cond);
			list.Add (data);
		}
		
		return list.ToArray();
	}

	public static EmblemData[] MakeListForCreateClub ()
	{
		List<EmblemData>		list = new List<EmblemData>();
		
		foreach (EmblemData data in AllData) {
			// 初期値有効
			if (EmblemConditionId.Initial == data.condition_id) {
				list.Add (data);
			}
		}
		
		return list.ToArray();
	}

	public static EmblemData GetData (ItemData _data)
	{
		if (_data != null) {
			// Finds the emblem whose item_id equals the item's id; a missing match is logged and a
			// null item skips the search, and both cases return null.
			foreach (EmblemData data in AllData) {
				if (data.item_id == _data.id) {
					return data;
				}
			}
			Debug.Log ("Not Found Emblem :" + _data.name + " id:" + _data.id);
		}
		
		return null;
	}
}

[System.Serializable]
public class EmblemData : DataBase.DataBasis
{
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Emblem/";
	#region Database

	readonly public int id;
	readonly public int item_id;
	readonly public EmblemConditionId	condition_id;
	readonly public int condition_value;
	readonly public string name;
	readonly public string description;
	readonly public string icon;

	private EmblemData ()
	{
		// empty
	}

	protected EmblemData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion

	public UnityEngine.Texture	LoadIcon ()
	{
		AssetBundle		bundle = ResourceLoaderCache.Instance.getCacheData (AssetBundleData.Type.ITEM.GetLabel ()).bundle;
		
		Texture		result = null;
		if (bundle != null) {
			result = bundle.Load (icon) as Texture;
			// The cached ITEM bundle is released right after the single load, pairing the cache
			// fetch above with a release.
			ResourceLoaderCache.Instance.releaseCacheData (AssetBundleData.Type.ITEM.GetLabel ());	// キャッシュを解放
		}
		if (result == null) {
			Debug.LogError ("EmblemData#LoadIcon not found path=" + icon + " on AssetBundles(" + AssetBundleData.Type.ITEM.GetLabel () + ")");
		}
		return result;
	}
}
