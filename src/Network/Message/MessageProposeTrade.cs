/*
 * Sends a trade proposal to another user with up to three of the sender's footballer ids and,
 * optionally, trade items serialized as the JSON body.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageProposeTrade
	/// </summary>
	public class MessageProposeTrade : Message
	{
		public long[] footBallerList;
		TradeItemSendParameter itemParameter;

		public MessageProposeTrade(Callback callback, int _to_user_id, List<long> _userFootBallerList, List<TradeItemData> itemDatas) 
			: base(Command.ProposeTrade, callback)
		{
			to_user_id = _to_user_id;
			// The array always has three slots: missing ids become 0 and ids past the third are
			// dropped. For example, a list of 2 ids a and b gives {a, b, 0}.
			footBallerList = new long[3];
			for(int i = 0; i < footBallerList.Length; i++)
			{
				footBallerList[i] = i < _userFootBallerList.Count ? _userFootBallerList[i] : 0;
			}

			if(itemDatas != null && itemDatas.Count > 0)
			{
				itemParameter = new TradeItemSendParameter(itemDatas);
			}
		}

		public StatusCode status_Code { get; private set; }
		public int to_user_id { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string,object>();
			data.Add("to_user_id", to_user_id);

			if(footBallerList != null)
			{
				for(int i = 0; i < footBallerList.Length; i++)
				{
					// Zero slots are skipped, so the keys stay numbered by slot: {a, 0, c} sends
					// user_footballer_id1 and user_footballer_id3.
					if(footBallerList[i] == 0)
					{
						continue;
					}

					data.Add("user_footballer_id" + (i + 1), footBallerList[i]);
				}
			}

			// Every body key is also appended to the URL as &key=value.
			foreach(string key in data.Keys) 
			{
				url += string.Format("&{0}={1}", key, data[key]);
			}

			return true;
		}

		protected override string JsonSerialize(object json)
		{
			// With no items, the serialized body is an empty string.
			if(itemParameter == null)
			{
				return string.Empty;
			}
			return itemParameter.ToJsonString();
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (!success) 
			{
				return false;
			}
			return true;
		}
		
	}
}
