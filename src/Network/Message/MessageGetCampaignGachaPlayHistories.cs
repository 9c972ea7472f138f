using System.Collections.Generic;
using System.Collections;

namespace Network
{
	/// <summary>
	/// キャンペーンガチャのプレイ履歴取得
	/// 受け取り側はガチャ履歴と同じコマンドで判定するので、コマンドはGetGachaPlayHistoriesで、URLだけキャンペーン用
	/// </summary>
	public class MessageGetCampaignGachaPlayHistories : Message
	{
		[JsonSerializableAttribute]
		public class GachaCampaignPlayHistory
		{
			public readonly int gacha_group_id;
			public readonly string played_at;
		}

		public Dictionary<int, GachaCampaignPlayHistory> GachaHistories { get; private set; }

		/// <summary>
		/// Registered under GetGachaPlayHistories, so receivers handle it like the regular gacha
		/// history. Only the URL built in SendContent differs.
		/// </summary>
		public MessageGetCampaignGachaPlayHistories(Callback callback)
			: base(Command.GetGachaPlayHistories, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// This must stay the campaign command rather than Command, or the regular history
			// endpoint is requested.
			url = GetUrlWithStandardParam(Command.GetCampaignGachaPlayHistories);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<GachaCampaignPlayHistory> histories;
			if (!JsonHelper.FromJson(data, out histories, "histories"))
			{
				return false;
			}
			// Keyed by gacha_group_id, and a duplicate keeps the last entry. A null list gives an
			// empty dictionary.
			var historyList = new Dictionary<int, GachaCampaignPlayHistory>();
			if (histories != null)
			{
				foreach (GachaCampaignPlayHistory history in histories)
				{
					historyList[history.gacha_group_id] = history;
				}
			}
			GachaHistories = historyList;
			return true;
		}
	}
}
