/*
 * Requests box items, optionally paged and filtered, and stores them keyed by item id together
 * with the user record whose user_box_cnt becomes TotalCount. The limit, offset and filter are
 * sent only when the limit is nonzero. The items are parsed first, then the user; the item parser
 * returns an empty dictionary in test mode, but the user is parsed from data in every mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// 所持アイテムリスト取得
	/// </summary>
	public class MessageGetUserBoxItems : Message
	{
		// パラメータフィルターの種類
		public enum Filter
		{
			/// <summary>
			/// Numbering starts at 1, so the value sent as filter_type runs from 1 for ALL to 5 for
			/// FOOTBALLER.
			/// </summary>
			ALL = 1,					// 全てのアイテム
			ITEM,						// アイテム
			PC_FOOTBALLER,				// PCフットボーラー
			BARCODE_FOOTBALLER,			// バーコードフットボーラー
			FOOTBALLER,					// フットボーラー
		}

		//付与理由_入金理由
		//必ずここに追加しないとデータが格納されません
		public enum Reason
		{
			NONE = 0,    //なし
			REWARD = 1,    //報酬（パッセンジャー含む）
			EMBLEM = 2,    //エンブレム
			LOGIN = 3,    //ログインボーナス
			MANAGEMENT = 4,    //運営付与
			GACHA = 5,    //【旧】ガチャ引き買い（ガチャボックスに配置されているアイテム）
			PRESENT = 6,    //【再配信】送付
			INVITATION = 7,    //仲間からのプレゼント
			MYGACHA = 36,   //マイガチャ
			/// <summary>
			/// Only the two ends of the campaign range are named; reason ids between them are not
			/// members of the enum.
			/// </summary>
			CAMPAIGN_GACHA_CANT_GIFT_START = 5200, // 開催期間（ランダム）キャンペーンガチャ（引き買いのみ可能。送付不可）の開始reason_id
			CAMPAIGN_GACHA_CANT_GIFT_END = 5299, // 開催期間（ランダム）キャンペーンガチャ（引き買いのみ可能。送付不可）の終了reason_id

			REASON_FOR_SEND_TESTING_GIFT = 9999,    //テスト用にプレゼント送信ができる可能性に備えて。
		}

		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserBoxItems(Callback callback, int inBoxLimit, int inBoxOffset, Filter filter = Filter.ALL) : base(
			Command.GetUserBoxItems,
			callback,
			null
		)
		{
			InBoxLimit = inBoxLimit;
			InBoxOffset = inBoxOffset;
			InBoxItemList = null;

			FilterType = filter;
		}

		/// <summary>
		/// 一度に取得する最大個数
		/// </summary>
		public int InBoxLimit { get; private set; }

		/// <summary>
		/// データ取得開始位置
		/// </summary>
		public int InBoxOffset { get; private set; }

		/// <summary>
		/// アイテム総数が含まれてるユーザーデータ
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// フィルターの状態が入る
		/// </summary>
		public Filter FilterType { get; private set; }
		

		// result parameters

		/// <summary>
		/// BOXアイテム情報一覧参照用のディレクトリ
		/// 用途に合わせて呼び出し型する
		/// </summary>
		public Dictionary<int, InBoxItemData> InBoxItemList { get; private set; }

		/// <summary>
		/// BOXアイテム総数
		/// </summary>
		public int TotalCount { get; private set; }

		/// <summary>
		/// BOXアイテム情報
		/// </summary>
		[JsonSerializableAttribute]
		public class InBoxItemData
		{
			public readonly int id;
		    public readonly Reason reason_id;
		    public readonly string send_club_name;
		    public readonly MessageSellItem.ItemType target_type;
		    public readonly int target_id;
		    public readonly int cnt;

		    public readonly string stored_at;
		    public readonly string name;
			public InBoxItemData() { }
		}

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			// With a limit of 0 none of the three parameters are sent, so the filter is ignored
			// too; limit 20, offset 40 and Filter.ITEM give &limit=20&offset=40&filter_type=2.
			if (InBoxLimit != 0)
			{
				url += string.Format("&limit={0}&offset={1}&filter_type={2}", InBoxLimit, InBoxOffset, (int)FilterType);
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

			Dictionary<int, InBoxItemData> userBoxItemList;
			if (!getUserBoxItems(data, out userBoxItemList))
				return false;
			this.InBoxItemList = userBoxItemList;

			UserData user;
			if (!JsonHelper.FromJson(data, out user, "user"))
				return false;
			MyData = user;

			// TotalCount comes from user_box_cnt on the user record, not from counting the items
			// received in this response.
			this.TotalCount = user.user_box_cnt;
			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxItemData> itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest)
			{
				List<object> user_box_data_list;
				if (!GetData(data, "items", out user_box_data_list))
					return false;
				Dictionary<int, InBoxItemData> b = new Dictionary<int, InBoxItemData>();
				// A null items value is treated as an empty box rather than an error.
				if(user_box_data_list != null)
				{
					foreach (var itemSource in user_box_data_list)
					{
						var itemValue = itemSource as IDictionary;
						if (itemValue == null) { Debug.LogWarning("wrong itemSource"); return false; }
						InBoxItemData userBoxItem;
						if (!JsonHelper.FromJson(itemValue, out userBoxItem))
							return false;
						// Keyed by each item's id; a repeated id makes Dictionary.Add throw.
						b.Add(userBoxItem.id, userBoxItem);
					}
				}
				itemList = b;
			}
			else
			{
				itemList = new Dictionary<int, InBoxItemData>();
			}
			return true;
		}
	}
}
