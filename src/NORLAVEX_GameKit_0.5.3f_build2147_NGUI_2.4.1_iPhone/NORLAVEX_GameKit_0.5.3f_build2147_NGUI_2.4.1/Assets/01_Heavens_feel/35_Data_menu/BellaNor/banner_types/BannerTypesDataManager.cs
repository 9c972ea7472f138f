/*
 * Built on ManagerBase with the "banner_types" path; offers lookup by id, the row count and the
 * distinct campaign types.
 */
using System.Collections.Generic;
using DataBase;


	public class BannerTypesDataManager : ManagerBase<BannerTypesDataManager, BannerTypesData>
	{
		#region テーブルへのパス
		const string PATH = "banner_types"; 
		#endregion
		
		public BannerTypesDataManager() : base(PATH, 1){}
		
		/// <summary>
		/// Linear search where the first row with a matching id wins; returns null if there is
		/// none.
		/// </summary>
		public static BannerTypesData GetBannerData( int in_banner_id ){
			foreach( BannerTypesData data in AllData ){
				if(data.id == in_banner_id){
					//Banner情報
					return data;
				}
			}
			return null;
		}
		
		//DBの長さ
		public static int getLength(){
			return AllData.Count;
		}
		
		/// <summary>
		/// キャンペーンのタイプをディクショナリで返す
		/// </summary>
		/// <returns>The campagion type dictionary.</returns>
		public static Dictionary<int,int> getCampagionTypeDictionary()
		{
			//Keyは番号、Valueにcampaign_typeを保存
			Dictionary<int, int> diction = new Dictionary<int, int>();
			//ディクショナリの要素数
			int count = 0;
			
			foreach(BannerTypesData data in AllData)
			{
				bool checker = true;
				// Keys are always 0..Count-1, so indexing by i reads every stored value. Example:
				// campaign types 2, 5, 2, 7 yield {0:2, 1:5, 2:7}.
				for(int i=0; i<diction.Count; i++)
				{
					if( diction[i] == data.campaign_type )
					{
						
						checker = false;
					}
				}
				
				if(checker == true)
				{
					diction.Add(count, data.campaign_type);
					count++;
				}
			}
			
			// An empty table returns null rather than an empty dictionary.
			if(diction.Count > 0)
				return diction;
			else
				return null;
		}
	}
