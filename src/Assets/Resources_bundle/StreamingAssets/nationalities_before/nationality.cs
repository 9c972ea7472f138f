/*
 * Declares nationality rows, each with an icon key and a selection weight, plus a manager.
 * LoadIcon reads the icon texture from the cached item asset bundle. GetRandom makes a weighted
 * draw over all rows.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class NationalityData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string icon_id;
	public readonly string short_name;
	public readonly string name;
	public readonly int possibility;

	private		NationalityData(){}

	protected NationalityData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Nationality/";

	public Texture LoadIcon()
	{

		AssetBundle itemBundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;  // item画像が入っているバンドル名を取得

		Texture itemTex = null;
		// With no bundle nothing loads, so the error below is logged and null is returned.
		if( itemBundle != null )
		{
			itemTex = itemBundle.Load( this.icon_id ) as Texture;       // icon_idの値をキーにして、ロードする
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel()); // ロードが終わったからバンドルを解放する
		}
		if( itemTex == null ) { Debug.LogError("NationalityData#LoadIcon not found path=" + this.icon_id + " on AssetBundles(" + AssetBundleData.Type.ITEM.GetLabel() + ")" );}

		return itemTex;
	}
}

public class NationalityDataManager : DataBase.ManagerBase<NationalityDataManager, NationalityData>
{
	public	NationalityDataManager() : base("nationalities", 1)
	{
	}

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Sums every possibility into max, draws val in [0, max), then subtracts the weights in the
	/// same order until val goes negative. With weights 3, 5, 2 and a draw of 4: 4-3=1, then
	/// 1-5=-4, so the second row wins. Zero-weight rows are never chosen, and an empty table
	/// returns null.
	/// </summary>
	public NationalityData GetRandom( System.Random random )
	{
        int max = 0;
		foreach( var nationality in AllData )
		{
			max += nationality.possibility;
		}

		int val = random.Next(max);
		foreach( var nationality in AllData )
		{
			val -= nationality.possibility;
			if(val < 0) { return nationality; }
		}
		return null;
	}
}
