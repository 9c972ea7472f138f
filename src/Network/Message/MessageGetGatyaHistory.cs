/*
 * Fetches one page of the player's gacha footballer history together with paging information. The
 * value passed to the constructor is stored as TagetPage and is sent as page only when it is
 * non-zero. The reply's now_page, max_page and count_per_page are read first. GetHistoryData then
 * parses gacha_footballer_histories into a dictionary keyed by the parsed id and a list in reply
 * order. Any failed step returns false, but page values already read stay assigned.
 */
using System.Collections.Generic;
using System.Collections;

using ICSharpCode.SharpZipLib.GZip;


namespace Network
{
	/// <summary>
	/// ガチャ履歴一覧
	/// </summary>
	public class MessageGetGatyaHistory : Message
	{
		/// <summary>
		/// The page number to request; 0 leaves the page parameter off the URL.
		/// </summary>
		public int TagetPage{ get; private set; }
		#region 差し込みデータ
		/// <summary>
		/// 現在ページ
		/// </summary>
		public int now_page { get; private set; }
		/// <summary>
		/// 最大ページ
		/// </summary>
		public int max_page { get; private set; }
		/// <summary>
		/// 一ページのデータ数
		/// </summary>
		public int count_per_page { get; private set; }
		#endregion
		/// <summary>
		/// 取得履歴データ(Key がIDData)
		/// </summary>
		public Dictionary<int,GatyaHistoryData> HistoryFootBaller { get; private set; }
		public List<GatyaHistoryData> listHistoryFootBaller { get; private set; }

		
		/// <summary>
		/// The second argument is stored in TagetPage and used only as the page number in
		/// SendContent.
		/// </summary>
		public MessageGetGatyaHistory(Callback callback,int targetUserId)
			: base(Command.GetGachaListHistories, callback)
		{
			TagetPage = targetUserId;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// For example, TagetPage 3 appends &page=3, while 0 sends no page so the server's
			// default applies.
			if( TagetPage != 0 ){
				url += string.Format("&page={0}", TagetPage );
			}
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			int tmp_now_page = 0;
			if ( !GetData( data, "now_page" ,out tmp_now_page ) ){
				return false;
			}
			now_page=tmp_now_page;
			
			int tmp_max_page = 0;
			if ( !GetData( data, "max_page" ,out tmp_max_page ) ){
				return false;
			}
			max_page=tmp_max_page;
			
			int tmp_count_per_page = 0;
			if ( !GetData( data, "count_per_page" ,out tmp_count_per_page ) ){
				return false;
			}
			count_per_page=tmp_count_per_page;

			Dictionary<int,GatyaHistoryData> historyFootBaller;
			List<GatyaHistoryData> listHistoryFooyBaller;
			// Both collections come from the same parse, so they hold the same entries.
			if (!GetHistoryData(data, out historyFootBaller,out listHistoryFooyBaller ))
			{
				return false;
			}
			
			HistoryFootBaller = historyFootBaller;
			listHistoryFootBaller = listHistoryFooyBaller;

			return true;
		}

		private static bool GetHistoryData(IDictionary data, out Dictionary<int,GatyaHistoryData> histories,out  List<GatyaHistoryData> listhistories  )
		{
			histories=null;
			listhistories=null;
			// ガチャ一覧リスト
			if (!NetworkTest.IsTest)
			{			
				List<object> historyFootballerSource;
				if (!GetData(data, "gacha_footballer_histories", out historyFootballerSource)){
					return false;
				}
				var historyFootballerList = new Dictionary<int, GatyaHistoryData>();
				var listhistoryFootballerList = new List<GatyaHistoryData>();
				if (historyFootballerSource != null)
				{
					foreach (object _idata in historyFootballerSource)
					{
						IDictionary dicData = _idata as IDictionary;
						if (dicData == null)
						{
							Debug.LogWarning("wrong historySource");
							return false;
						}
						
						GatyaHistoryData source;
						if (!JsonHelper.FromJson<GatyaHistoryData>(dicData, out source))
						{
							return false;
						}
						
						// int.Parse throws FormatException if id is not an integer string, and Add
						// throws on a duplicate id; either exception escapes instead of a false
						// return. For example, id "105" becomes key 105.
						historyFootballerList.Add( int.Parse(source.id) , source);
						// The list keeps the reply's order, which the dictionary does not promise.
						listhistoryFootballerList.Add(source);
					}
				}
				listhistories = listhistoryFootballerList;
				histories = historyFootballerList;
			}
			else
			{
				// In test mode both collections are empty and the call succeeds.
				histories = new Dictionary<int, GatyaHistoryData>();
				listhistories = new List<GatyaHistoryData>();
			}
			return true;
		}
	}
}
