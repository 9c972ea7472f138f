/*
 * Built on ManagerBase with the "assetbundles" path; looks rows up either by an id range embedded
 * in a download name or by position in AllData.
 */
using System;
using DataBase;


	public class AssetBundleDataManager : ManagerBase<AssetBundleDataManager, AssetBundleData>
	{
		#region テーブルへのパス
		const string PATH = "assetbundles";
		#endregion
		
		public AssetBundleDataManager() : base(PATH, 1){}
		
		/// <summary>
		/// Assetされたファイル名が一致するファイル名を取得する
		/// </summary>
		/// <returns>The asset model name.</returns>
		public static string GetAssetModelName(string assetName, int id)
		{
			string downLoadfile_name = string.Empty;
			foreach (var val in AllData)
			{
				if (val != null) 
				{
					downLoadfile_name = AssetBundleLoader.Instance.GetDownloadFileName(val);
					// Matching names must read like "model_body_100_199". Removing assetName
					// leaves "_100_199", and splitting on '_' gives "", "100", "199", so ids 100
					// to 199 inclusive return that row's file_name.
					int index = downLoadfile_name.IndexOf(assetName, 0, downLoadfile_name.Length);
					if(index != -1)
					{
						string str = downLoadfile_name.Replace(assetName, string.Empty);
						
						string[] ary = str.Split(new char[] { '_' });
						if ( id >= int.Parse(ary[1]) && id <= int.Parse(ary[2]) )
						{
							return val.file_name;
						}
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the row at position _index in AllData enumeration order, or null when _index is
		/// out of range.
		/// </summary>
		public static AssetBundleData GetData(int _index)
		{
			int idx = 0;
			foreach(var val in AllData)
			{
				if(idx == _index)
				{
					return val;
				}
				idx++;
			}
			
			return null;
		}	
	}
