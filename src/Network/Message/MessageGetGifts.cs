/*
 * Fetches the player's gifts, optionally paged by limit and offset, and stores them as ItemGift
 * entries keyed by their position in the reply. SendContent adds limit and offset only when
 * ItemLimit is non-zero. CallbackNetworkContent hands the "gifts" array to getGifts. In test mode
 * the result is an empty dictionary.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetGifts : Message
	{
		[JsonSerializableAttribute]
		public class ItemGift
		{
			public readonly int id;
			public readonly string type;
			public readonly int state;
		}
		public int ItemLimit { get; private set; }
		public int ItemOffset { get; private set; }
		public Dictionary<int, ItemGift> ItemGifts { get; private set; }
		
		public MessageGetGifts(Callback callback, int itemLimit, int itemOffset)
			: base(Command.GetGifts, callback)
		{
			ItemLimit = itemLimit;
			ItemOffset = itemOffset;
			// ItemGifts stays null until a reply parses successfully.
			ItemGifts = null;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// An ItemLimit of 0 means no paging, so the offset is not sent either. For example,
			// limit 20 and offset 40 append &limit=20&offset=40.
			if (ItemLimit != 0)
			{
				url = url + string.Format("&limit={0}" + "&offset={1}", ItemLimit, ItemOffset);
			}


			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			Dictionary<int, ItemGift> itemList;
			if (!getGifts(data, out itemList))
			{
				return false;
			}
			
			ItemGifts = itemList;

			return true;
		}
		
		static bool getGifts(IDictionary data, out Dictionary<int, ItemGift> itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest)
			{
				List<object> itemSource;
				if (!GetData(data, "gifts", out itemSource))
				{
					return false;
				}
				Dictionary<int, ItemGift> nextItemList = new Dictionary<int, ItemGift>();
				if (itemSource != null)
				{
					int count = 0;
					foreach (object _idata in itemSource)
					{
						IDictionary dicData = _idata as IDictionary;
						if (dicData == null)
						{
							Debug.LogWarning("wrong itemSource");
							return false;
						}
						
						ItemGift source;
						if (!JsonHelper.FromJson<ItemGift>(dicData, out source))
						{
							return false;
						}
						
						// Keys are the 0-based position within this reply, not the gift id, so
						// each page starts again at 0. The first gift fetched with offset 40 is
						// still key 0.
						nextItemList.Add(count++, source);
					}
				}
				itemList = nextItemList;
			}
			else
			{
				itemList = new Dictionary<int, ItemGift>();
			}
			return true;
		}
	}
}
