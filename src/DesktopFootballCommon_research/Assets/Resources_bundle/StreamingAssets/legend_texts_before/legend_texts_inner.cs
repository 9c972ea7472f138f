/*
 * Declares localized text rows, a key plus one string per region, and a manager. The manager
 * builds the rows itself from the table grid and resolves a key to the string for the current
 * region.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendTextData : DataBase.DataBasis
{
	public readonly string key;
	public readonly string[] jp;

	public LegendTextData(string key, string[] jp){
		this.key = key;
		this.jp = jp;
	}

	protected LegendTextData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

	public override string ToString()
	{
		var s = new System.Text.StringBuilder();

		s.Append( GetType().Name );

		s.Append( "<key=" + key );
		for(var i=0;i<jp.Length;i++)
		{
			// Index i is labelled as region i + 1, so jp[0] belongs to region 1.
			s.Append( "," + (DataBase.Region)(i + 1) + "=" + jp[i] );
		}
		s.Append( ">" );

		return s.ToString();
	}
}

public class LegendTextDataManager : DataBase.ManagerBase<LegendTextDataManager, LegendTextData>
{
	public LegendTextDataManager() : base("legend_text_resources", 1)
	{
	}

	protected override void MakeData( string[,] csv, int line, System.Collections.IDictionary columnDic, out string key, out LegendTextData data )
	{
		int colom;
		// key comes from the key column. jp takes the jp column and every column to its right:
		// with 5 columns and jp at index 2, columns 2, 3 and 4 fill a three-entry array.
		colom = (int)columnDic["key"]; key = csv[line, colom];
		
		colom = (int)columnDic["jp"];
		var jp = new string[csv.GetLength(1) - colom];
		for(var i=0;i<jp.Length;i++)
		{
			jp[i] = csv[line, colom + i];
		}
		
		data = new LegendTextData(key, jp);
	}
    //*************************************************************
    //!@brief   テキスト(文章)変換
    //!@param   key:ラベル名
    //!@return  変換を行った文章
    //*************************************************************
    public static string Change(System.String key)
	{
		// With IsNoTextError set, a missing key is returned unchanged, with a warning if
		// IsNoTextWarning is also set. Otherwise the key isn't checked before Get.
		if(DataDefine.IsNoTextError && !ContainsId(key))
		{
			if(DataDefine.IsNoTextWarning) { Debug.LogWarning("TEXT_CHANGE not found idnt=[" + key + "]"); }
			return key;
		}
		var data = Get( key );
		// Region is one-based, so region 1 reads jp[0], matching ToString and the column order
		// from MakeData.
		return data.jp[(int)GameTotalDataManager.Region - 1];
	}

}
