/*
 * Answers whether timed campaigns of a given type are running, using the campaign_schedules rows.
 * Each campaign type number is read from GameConstantDataManager by a constant name, then rows of
 * that type are tested against a time window. start_at and end_at are parsed and shifted by the
 * TIME_DIFFERENCE offset stored in PlayerPrefs, with the start inclusive and the end exclusive.
 * GetSchduleData returns the first active row and backs the simple flag checks. The per-gacha and
 * per-item checks loop over every row themselves, so any active row with the matching target_id
 * counts.
 */
using System;
using System.Collections.Generic;
using DataBase;


	public class CampaginSchedulesDataManager : ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>
	{
		#region テーブルへのパス
		const string PATH = "campaign_schedules"; 
		#endregion
		
		public CampaginSchedulesDataManager() : base(PATH, 1){}
		
		/// <summary>
		/// 指定した日付を元にして、獲得経験値倍キャンペーン実行中かを返す
		/// </summary>
		/// <param name="_date"></param>
		public static bool IsExpDouble(DateTime _date)
		{
			// Only the first active EXP_UP row is considered and its target_id decides, so an
			// active row with target_id 0 still reads as no campaign.
			int expType = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
		
			// ターゲットIDが0以外なら経験値倍キャンペーン実行中
			var data = GetSchduleData(_date, expType);
			if( data != null ) {
				if( data.target_id == 0 ) 
					return false;
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// セール中のアイテムがあるか
		/// </summary>
		public static bool IsSale()
		{
			// True when a row of the item sale type is active right now.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_ITEM_SALE").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 課金ガチャ確率アップ中か
		/// </summary>
		public static bool IsGacha()
		{
			// Checks only that some chance-up row is active, whatever its target_id.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
	
		/// <summary>
		/// Each IsLoginView flag and IsWebView reads its own constant name and uses the same check
		/// as IsSale.
		/// </summary>
		public static bool IsWebView()
		{
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_WEB_VIEW").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
		
		public static bool IsLoginViewExp()
		{
			// Same check as IsSale for the view-exp type, plus a warning log when active.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_EXP").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				Debug.LogWarning("IsLoginViewExp");
				return true;
			}
			
			return false;
		}
		
		public static bool IsLoginViewExpSupple()
		{
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
		
		public static bool IsLoginViewSilverGacha()
		{
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_SILVER_GACHA").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
		
		public static bool IsLoginViewCupStamina()
		{
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_CUP_STAMINA").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}
		
		public static bool IsLoginViewNightCup()
		{
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_VIEW_NIGHT_CUP").intValue;
			
			if( GetSchduleData(DateTime.Now, logintype) != null ) {
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// ガチャ確率アップ中ならガチャ確率が変更されているガチャがあるか
		/// ガチャIDを元にIDが一致していればtrue
		/// </summary>
		/// <param name="gachaId">ガチャID</param>
		public static bool IsGachaWeightUp(int gachaId)
		{
			// Unlike GetSchduleData, which stops at the first active row, this loop checks every
			// active row, so several concurrent chance-up schedules with different target_id
			// values each count.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP").intValue;
			
		 	foreach(var val in AllData) 
			{
				if( val.campaign_type == logintype ) 
				{
	                // d1 is the time since the shifted start and d2 the time left to the shifted
	                // end. TIME_DIFFERENCE must hold a string TimeSpan.Parse accepts, such as
	                // "09:00:00", which moves both bounds nine hours later.
	                TimeSpan d1 = DateTime.Now - DateTime.Parse ( val.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) );
	                TimeSpan d2 = DateTime.Parse ( val.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) - DateTime.Now;
					
					if( d1.TotalSeconds >= 0 && d2.TotalSeconds > 0 ) 
					{
						// キャンペーン期間の内なら
						// 指定のガチャであれば
						if(val.target_id == gachaId)
						{	
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// ガチャが値引き中か
		/// </summary>
		/// <param name="gachaId">ガチャID</param>
		public static bool IsGachaPrice(int gachaId)
		{
			// Same every-row scan as IsGachaWeightUp, for the gacha sale type.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_SALE").intValue;
			
		 	foreach(var val in AllData) 
			{
				if( val.campaign_type == logintype ) 
				{
	                TimeSpan d1 = DateTime.Now - DateTime.Parse ( val.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) );
	                TimeSpan d2 = DateTime.Parse ( val.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) - DateTime.Now;
					
					if( d1.TotalSeconds >= 0 && d2.TotalSeconds > 0 ) 
					{
						// キャンペーン期間の内なら
						// 指定のガチャであれば
						if(val.target_id == gachaId)
						{						
							return true;
						}
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// ガチャ初回無料キャンペーン中か
		/// ガチャIDを元にIDが一致していればtrue
		/// </summary>
		/// <param name="gachaId">ガチャID</param>
		public static bool IsGachaInitPrice(int gachaId)
		{
			// Same every-row scan, for the first-free-gacha type.
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_INIT_PRICE").intValue;
			
		 	foreach(var val in AllData) 
			{
				if( val.campaign_type == logintype ) 
				{
	                TimeSpan d1 = DateTime.Now - DateTime.Parse ( val.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) );
	                TimeSpan d2 = DateTime.Parse ( val.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) - DateTime.Now;
					
					if( d1.TotalSeconds >= 0 && d2.TotalSeconds > 0 ) 
					{
						// キャンペーン期間の内なら
						// 指定のガチャであれば
						if(val.target_id == gachaId)
						{	
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		public static bool IsSaleItemId(int itemId)
		{
			// Exits early when no sale row is active at all; the loop below then finds whether one
			// of the active sale rows targets this item.
			if( !IsSale() ) {
				// セール中じゃないのでFalse
				return false;
			}
			
			int logintype = GameConstantDataManager.Get("CAMPAIGN_TYPE_ITEM_SALE").intValue;
			
		 	foreach(var val in AllData) 
			{
				if( val.campaign_type == logintype ) 
				{
	                TimeSpan d1 = DateTime.Now - DateTime.Parse ( val.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) );
	                TimeSpan d2 = DateTime.Parse ( val.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) - DateTime.Now;
					
					if( d1.TotalSeconds >= 0 && d2.TotalSeconds > 0 ) 
					{
						// キャンペーン期間の内なら
						// 指定のアイテムであれば
						if(val.target_id == itemId)
						{
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		public static string GetExpCampaignTime(DateTime _date, int expType)
		{
			CampaginSchedulesData data = GetSchduleData(_date, expType);
			
			if( data == null ) {
				return string.Empty;
			}
			
			string start = data.start_at;
			string end = data.end_at;
			
			string retdata = string.Empty;
			
			// Drops the last three characters of each time string, e.g. "12:30:00" ends as
			// "12:30"; a string shorter than three characters makes Remove throw.
			int n = 3;
			start = start.Remove(start.Length - n, n);
			end = end.Remove(end.Length - n, n);
			
			retdata = string.Format("{0} 〜 {1}", start, end );
			// A non-null text replaces the formatted range entirely.
			if(data.text != null)
			{
				retdata = data.text;
			}
			
			return retdata;
		}
		
		// スケジュールを取得
		public static CampaginSchedulesData GetSchduleData(DateTime _date, int expType)
		{
			// Rows are scanned in AllData order and the first active match wins. Example with a
			// one-hour offset: a row from 12:00 to 14:00 is active for dates from 13:00 up to, but
			// not including, 15:00.
			foreach(var val in AllData) 
			{
				if( val.campaign_type == expType ) 
				{
	                TimeSpan d1 = _date - DateTime.Parse ( val.start_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) );
	                TimeSpan d2 = DateTime.Parse ( val.end_at ).Add( TimeSpan.Parse (UnityEngine.PlayerPrefs.GetString("TIME_DIFFERENCE")) ) - _date;
					
					if( d1.TotalSeconds >= 0 && d2.TotalSeconds > 0 ) 
					{
						Debug.Log("<color=lime>campaign_type = </color>" +val.campaign_type);
						return val;

					}
				}
			}
			
			return null;
		}
	}
