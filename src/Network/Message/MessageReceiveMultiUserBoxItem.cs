using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageReceiveUserBoxItem
	/// </summary>
	public class MessageReceiveMultiUserBoxItem : Message
	{
		/// <summary>
		/// ModelUserBoxItemに入っているItemのIDのリスト
		/// </summary>
		public List<int> ReceivedId { get; private set; }
		/// <summary>
		/// 受け取りに成功したアイテムIDのリスト
		/// </summary>
		public List<string> SuccessReceivedID{get; private set;}
		/// <summary>
		/// 獲得合計ポイント
		/// </summary>
		public int TotalPoint{get; private set;}
		/// <summary>
		/// 獲得合計マネー
		/// </summary>
		public int TotalMoney{ get; private set; }
		/// <summary>
		/// ユーザー情報
		/// </summary>
		public UserData MyData { get; private set; }
		

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='callback'>コールバック</param>
		/// <param name='receivedID'> 受け取るModelUserBoxItem(5つまで ) </param>
		public MessageReceiveMultiUserBoxItem(Callback callback, List<int> receivedID) : base(Command.ReceiveMultiUserBoxItem,callback)
		{
			// The list is stored by reference, not copied. It must be non-null before sending,
			// because SendContent reads Count.
			ReceivedId = receivedID;
		}
		
		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string,object>();
			// The list is sent whole under "id" and also flattened into numbered keys from 1. For
			// [7, 9] the keys are received_count=2, received_id1=7, received_id2=9.
			data.Add("id", ReceivedId);
			data.Add("received_count",ReceivedId.Count);
			for(int i = 0; i < ReceivedId.Count; i++){
				data.Add ("received_id"+ (i+1) , ReceivedId[i]);
			}
			return true;
		}
		
		/// <summary>
		/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
		/// </summary>
		/// <returns>The network content.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">data</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			//ユーザーデータを取得
			UserData outUserData;
			// The success flag is never consulted. The outcome depends only on whether every
			// expected key parses.
			if (!JsonHelper.FromJson<UserData>(data, out outUserData, "user")) {
				return false;
			}
			//ユーザーデータ取得
			MyData = outUserData;
			
			//受け取り成功したアイテムIDの取得
			int outInt = 0;
			
			//受け取りに成功した数を取得
			if (!GetData (data, "received_count", out outInt)) {
				return false;
			}
			
			SuccessReceivedID = new List<string>();
			
			//取得に成功した数分"received_id{0}"を"user_boxから"見つける
			string receivedId = "0";
			// Response keys are numbered from 0, so a received_count of 2 reads received_id0 and
			// received_id1. The IDs are kept as strings.
			for (int i = 0; i < outInt; i++) {
				//取得したIDをリストに格納
				if (!GetData (data, "received_id" + i, out receivedId)) {
					return false;
				}
				SuccessReceivedID.Add(receivedId);
			}

			//トータル値取得
			int totalPoint = 0;
			// The totals are assigned only after both keys parse, so a missing total leaves both
			// unchanged.
			if(!GetData(data, "total_Point", out totalPoint))
			{
				return false;
			}

			int totalMoney = 0;
			if(!GetData(data, "total_Money", out totalMoney))
			{
				return false;
			}

			TotalPoint = totalPoint;
			TotalMoney = totalMoney;

			return true;
		}
	}
}
