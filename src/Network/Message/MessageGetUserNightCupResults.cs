// 職員室結果一覧表取得
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the player's night cup results under Command.GetUserNightCupResults, sending only
	/// the standard URL parameters.
	/// </summary>
	public class MessageGetUserNightCupResults : Message
	{
		public MessageGetUserNightCupResults(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Network.Command.GetUserNightCupResults, callback, callbackErrorDialog)
		{
		}
		
		public List<NightCupResultInfo> UserNightCupResultList { get; private set; }
		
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

			List<NightCupResultInfo> cupResultList = new List<NightCupResultInfo>();
			List<object> cupResultSource;
			// If cup_results can't be read, the call fails. If it reads as null,
			// UserNightCupResultList becomes an empty list.
			if( !GetData(data, "cup_results", out cupResultSource) )
				return false;
			if (cupResultSource != null) {
				foreach (object item in cupResultSource) {
					// リストからの辞書
					IDictionary itemData = item as IDictionary;
					// チェック
					if (itemData == null) {
						// Any element that is not a dictionary aborts the whole parse and leaves
						// UserNightCupResultList unassigned.
						Debug.LogWarning ("wrong CupResultInfo");
						return false;
					}

					NightCupResultInfo info = new NightCupResultInfo();
					ResNightCupResultInfo data_ = null;
					// Each element is first read into ResNightCupResultInfo and then copied into a
					// NightCupResultInfo through Convert. The exposed list therefore holds the
					// converted type, not the response shape.
					if(!JsonHelper.FromJson(itemData, out data_)) { Debug.Log("error"); return false; }
					info.Convert( data_ );
					cupResultList.Add (info);
				}
			}

			this.UserNightCupResultList = cupResultList;
			Debug.Log ("UserCupResultList:" + this.UserNightCupResultList.Count);
			return true;
		}
		
	}
}
