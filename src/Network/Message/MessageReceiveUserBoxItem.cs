using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageReceiveUserBoxItem
	/// </summary>
	public class MessageReceiveUserBoxItem : Message
	{
		/// <summary>
		/// ModelUserBoxItemに入っているItemのIDのリスト
		/// </summary>
		public int ReceivedId { get; private set; }

		#region Response proprties
		/// <summary>
		/// チーム情報. 新規取得または、チーム名、レベルなどこの情報が返却されないこともあるのでやめたほうがいいかもしれない
		/// </summary>
		public TeamData TeamData { get; private set; }
		/// <summary>
		/// 選手情報. persistより引用した場合は保存して使いまわすのはやめたほうがいい
		/// </summary>
		public OwnedFootballerData OwnedFootballer { get; private set; }
		
		/// <summary>
		/// 非チーム選手データ取得情報. persistより引用した場合は保存して使いまわすのはやめたほうがいい
		/// </summary>
		public BarcodeFootballerData BarcodeFootballer { get; private set; }
		
		/// <summary>
		/// 売るか交換するか必要かどうか. 上限(126人)以上か、持っている選手の時は true が返る
		/// </summary>
		/// <value><c>true</c> if is request player sale; otherwise, <c>false</c>.</value>
		public bool IsRequestPlayerSale{ get; private set; }
		/// <summary>
		/// 同じ選手がいるかどうか false:どちらでもない場合(たんに上限超えてる) true:同じ選手がいる
		/// </summary>
		/// <value><c>true</c> if is same player exist; otherwise, <c>false</c>.</value>
		public bool IsSamePlayerExist{ get; private set; }
		/// <summary>
		/// レベルが上がったかどうかの判定
		/// </summary>
		/// <value><c>true</c> if the level was raised; otherwise, <c>false</c>.</value>
		public bool IsRaisedLevel{ get; private set; }

		public UserData MyData { get; private set; }
		#endregion Response proprties
		

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='callback'>コールバック</param>
		/// <param name='receivedId'> UserBoxItemのID</param>
		public MessageReceiveUserBoxItem(Callback callback, int receivedId) : base(Command.ReceiveUserBoxItem,callback)
		{
			ReceivedId = receivedId;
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
			data.Add ("id", ReceivedId);
			// パラメータ初期化
			// ------------
			TeamData = null;
			// Together with TeamData above, the results are cleared on every send. A resend that
			// fails early then shows nulls instead of the previous response. IsRaisedLevel and
			// MyData are not reset here.
			OwnedFootballer = null;
			BarcodeFootballer = null;
			
			IsRequestPlayerSale = false;
			IsSamePlayerExist = false;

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
			// エラー系処理
			// ----------------
			IsSamePlayerExist = statusCode == StatusCode.HAS_SAME_FOOTBALLER;
			// A sale or trade is requested either when the footballer limit is exceeded or when
			// the same footballer is already owned. IsSamePlayerExist tells the second case apart.
			IsRequestPlayerSale = statusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS || this.IsSamePlayerExist;
			IsRaisedLevel = statusCode == Network.StatusCode.USER_BOX_RAISED_LEVEL;
			
			// 取得系エラーは終了
			// ----------------
			if (!success  && !IsRaisedLevel) {
				return false;
			}

			// チーム取得
			// ----------------
			TeamData team;
			// Team, footballer, barcode footballer and user are all required, and they are parsed
			// in this order. The first missing one fails the message, and the parts before it stay
			// stored.
			if (!MessageGetUserTeam.GetTeamData(data, out team)) 
			{
				return false;
			}
			this.TeamData = team;

			// UserFootball取得
			// ----------------
			OwnedFootballerData  uFootData;
			if (!JsonHelper.FromJson(data, out uFootData, "user_footballer")) {
				return false;
			}
			this.OwnedFootballer = uFootData;
			
			// BarcodeFootball取得
			// ----------------
			BarcodeFootballerData  barData;
			if (!JsonHelper.FromJson<BarcodeFootballerData>(data, out barData, "barcode_footballer")) {
				return false;
			}
			this.BarcodeFootballer = barData;

			// ユーザーデータ
			// ----------------
			UserData dataMyData;
			if (!JsonHelper.FromJson(data, out dataMyData, "user"))
			{
				return false;
			}
			MyData = dataMyData;
			
			return true;
		}
	}
}
