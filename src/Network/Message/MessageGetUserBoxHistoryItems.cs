/*
 * Requests one page of box history and stores the paging numbers plus the entries in two shapes: a
 * dictionary keyed by position and a list in response order, both holding the same
 * InBoxHistoryItemData objects. CallbackNetworkContent reads now_page, max_page and count_per_page
 * before the entries and stops at the first missing field. Every history field is kept as a
 * string. In test mode the entry collections are empty while the page numbers are still read from
 * the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// ボックス履歴取得
	/// </summary>
	public class MessageGetUserBoxHistoryItems : Message
	{
		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserBoxHistoryItems(Callback callback, int tagetPage) : base(
			Command.GetUserBoxHistoryItems,
			callback,
			null
		)
		{
			this.TagetPage = tagetPage;
		}

		/// <summary>
		/// 取得する対象のページ：1以上なら有効
		/// </summary>
		public int TagetPage { get; private set; }

		// result parameters

		/// <summary>
		/// 現在のページ数
		/// </summary>
		public int now_page { get; private set; }

		/// <summary>
		/// ページの最大数
		/// </summary>
		public int max_page { get; private set; }

		/// <summary>
		/// 1ページあたりのデータ数
		/// </summary>
		public int count_per_page { get; private set; }

		/// <summary>
		/// BOX履歴情報一覧参照用のディレクトリ
		/// 用途に合わせて呼び出し型する
		/// </summary>
		public Dictionary<int, InBoxHistoryItemData> InBoxHistoryItemList { get; private set; }
		/// <summary>
		/// Same entries as InBoxHistoryItemList in response order, without the position keys.
		/// </summary>
		public List<InBoxHistoryItemData> listInBoxHistoryItemList { get; private set; }

		/// <summary>
		/// BOX履歴情報
		/// </summary>
		[JsonSerializableAttribute]
		public class InBoxHistoryItemData
		{
			public readonly string id;
		    public readonly string reason_id;
		    public readonly string send_user_id;
		    public readonly string send_club_name;

		    public readonly string target_type;
		    public readonly string target_id;
		    public readonly string name;
		    public readonly string cnt;

		    public readonly string received;

		    public readonly string created_at;
		    public readonly string updated_at;
		    public readonly string sell;

			public InBoxHistoryItemData() { }
		}

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			// A page of 0 sends no page parameter; 3 sends &page=3.
			if (TagetPage != 0)
			{
				url += string.Format("&page={0}", TagetPage);
			}

			return true;
		}

		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
				return false;

			int nowPage = 0;
			if (!GetData(data, "now_page", out nowPage))
				return false;
			this.now_page = nowPage;

			int maxPage = 0;
			if (!GetData(data, "max_page", out maxPage))
				return false;
			this.max_page = maxPage;

			int itemCountPerPage = 0;
			if (!GetData(data, "count_per_page", out itemCountPerPage))
				return false;
			this.count_per_page = itemCountPerPage;

			Dictionary<int, InBoxHistoryItemData> userBoxItemList;
			List<InBoxHistoryItemData> listUserBoxItemList;
			// Both outputs come from one pass, so the dictionary and list hold the same entries.
			if (!getUserBoxItems(data, out userBoxItemList, out listUserBoxItemList))
				return false;
			this.InBoxHistoryItemList = userBoxItemList;
			this.listInBoxHistoryItemList = listUserBoxItemList;

			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxHistoryItemData> itemList, out List<InBoxHistoryItemData> listhistories)
		{
			itemList = null;
			listhistories = null;
			if (!NetworkTest.IsTest)
			{
				List<object> user_box_history_data_list;
				if (!GetData(data, "user_box_histories", out user_box_history_data_list))
					return false;
				Dictionary<int, InBoxHistoryItemData> b = new Dictionary<int, InBoxHistoryItemData>();
				List<InBoxHistoryItemData> l = new List<InBoxHistoryItemData>();
				// If the key holds null the loop is skipped and both collections come back empty.
				if(user_box_history_data_list != null)
				{
					int count = 0;
					foreach (var itemSource in user_box_history_data_list)
					{
						var itemValue = itemSource as IDictionary;
						// One non-object element makes the whole entry list fail; the page numbers
						// read earlier stay set.
						if (itemValue == null) { Debug.LogWarning("wrong itemSource"); return false; }
						InBoxHistoryItemData userBoxItem;
						if (!JsonHelper.FromJson(itemValue, out userBoxItem))
							return false;
						// The key is the element's index, not its id, so with three entries the
						// keys are 0, 1 and 2 and match the list positions.
						b.Add(count, userBoxItem);
						l.Add(userBoxItem);
						count++;
					}
				}
				itemList = b;
				listhistories = l;
			}
			else
			{
				itemList = new Dictionary<int, InBoxHistoryItemData>();
				listhistories = new List<InBoxHistoryItemData>();
			}
			return true;
		}
	}
}
