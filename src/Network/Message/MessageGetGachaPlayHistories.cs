/*
 * Retrieves the player's gacha play history and indexes it by gacha group. SendContent uses the
 * standard URL with no extra parameters. CallbackNetworkContent hands the reply to
 * getGachaPlayHistories, which parses each "histories" entry into a GachaPlayHistory and keys it
 * by gacha_group_id. In test mode the result is an empty dictionary.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageGetGachaPlayHistories : Message
	{
		[JsonSerializableAttribute]
		public class GachaPlayHistory
		{
			public readonly int gacha_group_id;
			public readonly string played_at;
		}
		public Dictionary<int, GachaPlayHistory> GachaHistories { get; private set; }
		
		public MessageGetGachaPlayHistories(Callback callback)
			: base(Command.GetGachaPlayHistories, callback)
		{
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			Dictionary<int, GachaPlayHistory> histories;
			if (!getGachaPlayHistories(data, out histories))
			{
				return false;
			}
			
			GachaHistories = histories;
			return true;
		}
		
		static bool getGachaPlayHistories(IDictionary data, out Dictionary<int, GachaPlayHistory> histories)
		{
			// histories stays null on every failure path, so GachaHistories is assigned only after
			// a full successful parse.
			histories = null;
			if (!NetworkTest.IsTest)
			{
				List<object> historySource;
				if (!GetData(data, "histories", out historySource))
				{
					return false;
				}
				var historyList = new Dictionary<int, GachaPlayHistory>();
				// A null history array gives an empty dictionary rather than a failure.
				if (historySource != null)
				{
					foreach (object _idata in historySource)
					{
						IDictionary dicData = _idata as IDictionary;
						if (dicData == null)
						{
							Debug.LogWarning("wrong historySource");
							return false;
						}
						
						GachaPlayHistory source;
						if (!JsonHelper.FromJson<GachaPlayHistory>(dicData, out source))
						{
							return false;
						}
						
						// Dictionary.Add throws ArgumentException if two entries share a
						// gacha_group_id, so the reply must hold at most one entry per group.
						historyList.Add(source.gacha_group_id, source);
					}
				}
				histories = historyList;
			}
			else
			{
				histories = new Dictionary<int, GachaPlayHistory>();
			}
			return true;
		}
	}
}
