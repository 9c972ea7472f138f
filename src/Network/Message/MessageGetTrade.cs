/*
 * Loads the trades involving the user, the items attached to them and the user's own data. An
 * optional trade_id narrows the request. The reply is parsed in order into TradesDataList,
 * UserTradeItemDataList and MyData, and any failure returns false. GetTradesDataAlive and
 * GetTradeItemDataList query the stored lists, so before a successful reply they return null or an
 * empty list. UserTradeItemData and TradesData describe the JSON records the server sends.
 */
using System.Collections.Generic;
using Network;

namespace Network
{
	//=================================================
	// トレード情報取得
	public class MessageGetTrade : Network.Message
	{

		/// <summary>
		/// These are values of trade_type_id on an item record. GetTradeItemDataList uses 1 to
		/// select the from user's items and 2 to select the to user's items.
		/// </summary>
		int TRADE_TYPE_ID_FROM_USER = 1;
		int TRADE_TYPE_ID_TO_USER = 2;

		public MessageGetTrade (Callback callback, int _trade_id = 0) 
			: base(Network.Command.GetTrade, callback)
		{
			trade_id = _trade_id;
		}

		public Network.StatusCode status_Code 
		{ 
			get; 
			private set; 
		}

		// 自分自身
		public UserData MyData { get; private set; }

		// トレード番号
		public int trade_id 
		{ 
			get; 
			private set; 
		}

		// トレード情報
		public System.Collections.Generic.Dictionary<int, TradesData> TradesDataDicctionary
		{ 
			get; 
			private set; 
		}

		public System.Collections.Generic.List<TradesData> TradesDataList
		{ 
			get; 
			private set; 
		}

		//トレードアイテムの情報
		public List<UserTradeItemData> UserTradeItemDataList 
		{ 
			get; 
			private set; 
		}



		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			// The default of 0 means no filter, so no trade_id parameter is added.
			if (trade_id != 0) {
				url += string.Format ("&trade_id={0}", this.trade_id);
			}

			return true;
		}

		protected override bool CallbackNetworkContent (
			bool success,
			System.Collections.IDictionary data, 
			Network.StatusCode statusCode)
		{
			if (success == false) {
				return false;
			}

			List<TradesData> tradesDataList;
			if (GetTradesData (data, out tradesDataList) == false) {
				return false;
			}
			this.TradesDataList = tradesDataList;

			List<UserTradeItemData> user_trade_item_data_list;
			if (GetUserTradeItemData (data, out user_trade_item_data_list) == false) {
				return false;
			}
			this.UserTradeItemDataList = user_trade_item_data_list;

			UserData myData;
			if (!JsonHelper.FromJson (data, out myData, "user")) {
				return false;
			}
			this.MyData = myData;

			// This is assigned only when every parse above succeeds.
			this.status_Code = statusCode;

			return true;
		}

		// 自分自身のトレードデータの取得
		static bool GetTradesData (System.Collections.IDictionary data, 
			out List<TradesData> tradesDataList)
		{
			tradesDataList = null;
			// In test mode nothing is parsed and an empty list is returned.
			if (NetworkTest.IsTest == false) {
				List<object> tradeSource;
				if (!GetData (data, "trades", out tradeSource)) {
					return false;
				}
				List<TradesData> trade_list = new List<TradesData> ();

				// A null "trades" value gives an empty list, not a failure.
				if (tradeSource != null) {
					foreach (var obj in tradeSource) {
						System.Collections.IDictionary t_data = obj as System.Collections.IDictionary;

						if (t_data == null) {
							Debug.LogWarning ("wrong tradeSource");
							return false;
						}

						TradesData tradeData;
						if (!JsonHelper.FromJson<TradesData> (t_data, out tradeData, null)) {
							return false;
						}
						trade_list.Add (tradeData);
					}
				}

				tradesDataList = trade_list;
			} else {
				tradesDataList = new List<TradesData> ();
			}
			return true;
		}


		//トレードアイテムの情報の値
		bool GetUserTradeItemData (
			System.Collections.IDictionary data, 
			out List<UserTradeItemData> dataList)
		{

			dataList = null;

			List<object> t_data_list = null;
			if (!GetData (data, "user_trade_item_list", out t_data_list)) {
				return false;
			}

			List<UserTradeItemData> user_trade_item_data_list = new List<UserTradeItemData>();

			if (t_data_list != null) {
				foreach (var obj in t_data_list) {
					// This is a direct cast. A non-dictionary element throws InvalidCastException,
					// while a null element passes the cast and is rejected by the check below.
					System.Collections.IDictionary t_data = (System.Collections.IDictionary)obj;

					if( t_data == null ) {
						return false;
					}

					UserTradeItemData user_trade_item_data = null;
					if (!JsonHelper.FromJson (t_data, out user_trade_item_data, null)) {
						return false;
					}

					user_trade_item_data_list.Add (user_trade_item_data);
				}
			}
			dataList = user_trade_item_data_list;

			return true;
		}


		//アライブのトレードアイテムの情報だけを取得する
		public TradesData GetTradesDataAlive()
		{
			// Returns the first trade whose alive is 1, or null when none matches or nothing has
			// been loaded.
			if (TradesDataList == null) {
				return null;
			}

			for( int i = 0; i < TradesDataList.Count; i++)
			{
				if( TradesDataList[i].alive == 1 )
				{
					return TradesDataList[i];
				}
			}

			return null;
		}


		//指定したユーザーの情報のアイテム情報を取得する
		public  List<TradeItemData> GetTradeItemDataList( int tradeId, bool isFrom )
		{
			List<TradeItemData> item_data_list = new List<TradeItemData>();

			if (UserTradeItemDataList == null) {
				return item_data_list;
			}

			// For example, with isFrom true and tradeId 7, only records with trade_id 7 and
			// trade_type_id 1 are copied; a type 2 record for the same trade is skipped.
			foreach (var user_item_data in UserTradeItemDataList )
			{
				if( tradeId == user_item_data.trade_id ){
					if( isFrom )
					{
						if( user_item_data.trade_type_id != TRADE_TYPE_ID_FROM_USER )
						{
							continue;
						}
					}
					else
					{
						if( user_item_data.trade_type_id != TRADE_TYPE_ID_TO_USER )
						{
							continue;
						}
					}

					TradeItemData trade_item_data = new TradeItemData ();
					trade_item_data.item_id = user_item_data.item_id;
					trade_item_data.item_count = user_item_data.item_count;
					item_data_list.Add (trade_item_data);
				}
			}
			return item_data_list;

		}


		public enum STATE : int
		{
			NOT_TRADE 	= 0,
			REQUEST		= 1,
			ACCEPT		= 2,
			DECI		= 3,
			CONFIRM		= 4,
		}

		// JSONするためだけのクラス
		[JsonSerializable]
		public class UserTradeItemData
		{ 
			public int		trade_id;
			public int 		trade_type_id;
			public int 		item_id;
			public int 		item_count;
		}

		// JSONするためだけのクラス
		[JsonSerializable]
		public class TradesData
		{ 
			public int		id;
			public int		alive;
			public int 		status_from;
			public int 		status_to;
			public int 		advance;
			public int 		from_user_id;
			public int 		from_user_notify;

			public int? 	from_user_footballer_id1;
			public int? 	from_user_footballer_id2;
			public int? 	from_user_footballer_id3;
			public int 		to_user_id;
			public int 		to_user_viewed;
			public int 		to_user_notify;
			public int? 	to_user_footballer_id1;
			public int? 	to_user_footballer_id2;
			public int? 	to_user_footballer_id3;

			public int 		to_game_point;
		}

	}

}
