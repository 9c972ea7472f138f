/*
 * Built on ManagerBase with the "campaigns" path; lists the campaigns running now and logs each
 * row by name as added or skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;

	public class CampaignDataManager : ManagerBase<CampaignDataManager, CampaignData>
	{
		#region テーブルへのパス
		const string PATH = "campaigns"; 
		#endregion
		
		public CampaignDataManager() : base(PATH, 1){}
		
		public static CampaignData[] MakeList()
		{
			List<CampaignData> list = new List<CampaignData>();
			
			//現在時刻の取り出し
			DateTime nowDate = DateTime.Now;
			
			foreach(CampaignData data in AllData)
			{
				//期間内だったら
				if(checkPeriod(nowDate, data))
				{
					//リストに追加
					list.Add(data);
					Debug.Log("CampaignDataManager.MakeList() add  " + data.name);
				}
				else
				{
					Debug.Log("CampaignDataManager.MakeList() skip " + data.name);
				}
			}
			
			return list.ToArray();
		}
		
		/// <summary>
		/// Both bounds are inclusive, unlike the schedule check in CampaginSchedulesDataManager,
		/// whose end is exclusive. Each bound is the parsed string plus the TIME_DIFFERENCE offset
		/// from PlayerPrefs.
		/// </summary>
		public static bool checkPeriod(DateTime in_date, CampaignData in_data)
		{
			bool res = false;
			
			if( in_date >= DateTime.Parse( in_data.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) )
			{
				if( in_date <= DateTime.Parse( in_data.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) )
				{
					res = true;
				}
			}
				
			return res;
		}
	}
