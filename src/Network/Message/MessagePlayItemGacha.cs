/*
 * Sends one item-gacha play request carrying the gacha id, and reads back the reward id and the
 * updated user data. The constructor stores the id, SendContent puts it into the request body, and
 * CallbackNetworkContent either treats the returned status as a handled outcome or parses the
 * reward.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	/// <summary>
	/// アイテムガチャ
	/// </summary>
	public class MessagePlayItemGacha : Message
	{
		/// <summary>
		/// アイテムガチャID
		/// </summary>
		public int item_gacha_id{ get; private set; }
		/// <summary>
		/// ガチャ結果
		/// </summary>
		public StatusCode _StatusCode{ get; private set; }
		/// <summary>
		/// 報酬ID
		/// </summary>
		public int item_gacha_reward_id{ get; private set; }
		//ユーザーデータ
		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData userData{ get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='in_callback'>コールバック</param>
		public MessagePlayItemGacha (Message.Callback in_callback, int in_item_gacha_id, Message.CallbackErrorDialog in_callbackErrorDialog = null) : base(Network.Command.PlayItemGacha, in_callback, in_callbackErrorDialog)
		{
			item_gacha_id = in_item_gacha_id;
		}
		
		
		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// The body holds only the item_gacha_id key, and the URL comes from the base class's
			// standard-parameter builder.
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string,object> ();
			data.Add ("item_gacha_id", item_gacha_id);
			return true;
		}
		
		/// <summary>
		/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
		/// </summary>
		/// <returns>The network content.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">data</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
		{
			
			Debug.Log ("<color=lime>CallbackNetworkContent</color>");
			_StatusCode = statusCode;
			// Three statuses (no data, not enough point, campaign not open) are turned into
			// success: IsSuccess is set true and the method returns true without reading the
			// reward or the user data. Callers must therefore check _StatusCode before using
			// item_gacha_reward_id or userData.
			switch(_StatusCode){
			case StatusCode.ITEM_GACHA_NO_DATA:
				Debug.Log ("<color=lime>No Data, Success = true</color>");
				success = true;
				IsSuccess = success;
				return true;
			case StatusCode.ITEM_GACHA_NOT_ENOUGH_POINT:
				Debug.Log ("<color=lime>Not Enough Point, Success = true</color>");
				success = true;
				IsSuccess = success;
				return true;
			case StatusCode.ITEM_GACHA_CAMPAIGN_NOT_OPEN:
				Debug.Log ("<color=lime>Not Open, Success = true</color>");
				success = true;
				IsSuccess = success;
				return true;
			default:
				if (!success) {
					Debug.Log ("<color=lime>" + _StatusCode.ToString () + "</color>");
					return false;
				}
				// On the normal path a failed request returns false. Otherwise both the reward id
				// and the user block must parse; if either key is missing the method returns
				// false, and any field not yet reached keeps its earlier value.
				int outInt = 0;
				if (!GetData (data, "item_gacha_reward_id", out outInt)) {
					return false;
				}
				this.item_gacha_reward_id = outInt;
				UserData outUserData;
				if (!JsonHelper.FromJson<UserData> (data, out outUserData, "user")) {
					return false;
				}
				this.userData = outUserData;
				return true;
			}


		}
	}
}
