using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessagePlayGachaEleven
	/// </summary>
	public class MessagePlayGachaEleven : Message
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='callback'>コールバック</param>
		/// <param name='gachaGroupId'> ガチャ種別ID番号 </param>
		/// <param name='cost'> コスト(G) </param>
		public MessagePlayGachaEleven(Callback callback, int gachaGroupId, int cost) : base(Command.PlayGachaEleven, callback)
		{
			GachaGroupId = gachaGroupId;
			Cost = cost;

			Debug.Log("MessagePlayGachaEleven:" + GachaGroupId);
		}

		/// <summary>
		/// gacha_group_id
		/// </summary>
		public int GachaGroupId { get; private set; }
		/// <summary>
		/// cost
		/// </summary>
		public int Cost { get; private set; }

		/// <summary>
		/// Team data
		/// </summary>
		public TeamData TeamData { get; private set; }
		/// <summary>
		/// User data
		/// </summary>
		public UserData MyData { get; private set; }
		/// <summary>
		/// Set only after a successful response outside test mode.
		/// </summary>
		public List<ElevenData> ElevenDataList;

		#region Callback flags

		/// <summary>
		/// Is the not enough money. フレンドポイントが足りない
		/// </summary>
		public bool IsNotEnoughMoney { get; private set; }
		/// <summary>
		/// Is the not enough game point. バジフットポイントが足りない
		/// </summary>
		public bool IsNotEnoughGamePoint { get; private set; }
		/// <summary>
		/// Is the invalid payment method. ポイントの場合の支払い情報が間違っている
		/// </summary>
		public bool IsInvalidPaymentMethod { get; private set; }
		/// <summary>
		/// Is NG diff point. ガチャ消費ポイント指定と異なるポイントが指定された
		/// </summary>
		public bool IsNgDiffPoint { get; private set; }
		/// <summary>
		/// Status
		/// </summary>
		public StatusCode StatusCode{get;private set;}
		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string,object>();
			data.Add("gacha_group_id", GachaGroupId);
			// Cost goes out with the group id. The GACHA_NG_DIFF status codes handled in the
			// callback report a point value that differs from the gacha's.
			data.Add("cost", Cost);
			Debug.Log("gacha_group_id:"+data["gacha_group_id"]);
			int count = 0;
			while(data["gacha_group_id"] == null){
				data.Add("gacha_group_id", GachaGroupId);
				count++;
				if(count > 10){
					break;
				}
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
			// Stored before the success check, so callers can read it on failure too.
			StatusCode = statusCode;
			if (!success) {
				// These flags are set only on failure. On success they keep whatever value they
				// already had.
				IsInvalidPaymentMethod = statusCode == StatusCode.INVALID_PAYMENT_METHOD;
				IsNotEnoughMoney = statusCode == StatusCode.NOT_ENOUGH_MONEY;
				IsNotEnoughGamePoint = statusCode == StatusCode.NOT_ENOUGH_GAME_POINT;

				// ガチャ消費ポイント指定時の誤差
				if (statusCode == StatusCode.GACHA_NG_DIFF_BFB_POINT ||
				    statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY ||
				    statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT)
				{
					IsNgDiffPoint = true;
				}

				return false;
			}

			//デバッグの場合は処理しない
			if(!NetworkTest.IsTest){
				//ガチャで獲得した選手データ
				var list = new List<ElevenData>();
				if (!GetGachaPlayer(data, list))
				{
					return false;
				}

				// Published before team and user parsing. A later failure leaves the new list in
				// place while TeamData or MyData keep their old values.
				ElevenDataList = list;

				TeamData team;
				if (!MessageGetUserTeam.GetTeamData(data, out team))
				{
					return false;
				}

				this.TeamData = team;

				UserData dataMyData;
				if (!JsonHelper.FromJson(data, out dataMyData, "user"))
				{
					return false;
				}

				MyData = dataMyData;
			}
			return true;
		}

		/// <summary>
		/// response通信したcontentをコードからフィルタリング
		/// </summary>
		protected bool GetGachaPlayer(IDictionary _data, List<ElevenData> _list)
		{
			List<object> dicData;
			if (!GetData(_data, "user_footballers", out dicData)) 
			{
				return false;
			}
			
			if (dicData != null) 
			{
				foreach (object t in dicData) 
				{
					IDictionary iDic = t as IDictionary;
					if(iDic == null) {
						Debug.LogWarning ("wrong dicData");
						return false;
					}
					IDictionary user_footballer;
					int ? intFlag = 0;
					if (!GetData(iDic, "user_footballer", out user_footballer)) 
					{
						Debug.Log ("error user_footballer");
						return false;
					}
					
					// ユーザー選手データ
					// ----------------------
					OwnedFootballerData owner = null;
					if (!JsonHelper.FromJson<OwnedFootballerData>(user_footballer, out owner)) 
					{
						Debug.Log ("error");
						return false;
					}
					
					// サーバーマスター選手データの判定
					// 同じ選手が獲得できる可能性がある場合も配慮した対応
					// --------------------------------
					intFlag = 0;
					if (!JsonUtility.GetData (iDic, "pc_footballer_id", out intFlag)) 
					{
						Debug.Log ("error pc_footballer_id");
						return false;
					}
					// A null pc_footballer_id or gacha_result becomes 0.
					var pcFootbaler = intFlag.HasValue ? intFlag.Value : 0;
					
					// レア度判定
					// --------------------------------
					intFlag = 0;
					if (!JsonUtility.GetData (iDic, "gacha_result", out intFlag)) 
					{
						Debug.Log ("error gacha_result");
						return false;
					}
					var rare = intFlag.HasValue ? intFlag.Value : 0;
					
					// データ格納
					// --------------------------------
					ElevenData data = new ElevenData ();
					
					// サーバーマスター選手データの判定
					// 同じ選手が獲得できる可能性がある場合も配慮した対応
					// --------------------------------
					data.pc_footballer_id = pcFootbaler;
					
					// レア度判定
					// --------------------------------
					data.gacha_result = rare;
					
					// ユーザー選手データ
					// ----------------------
					data.user_footballer = owner;
					_list.Add(data);
				}
            }
            return true;
		}
		#endregion
		#region json framework

		/// <summary>
		/// ガチャ11起動時の処理
		/// </summary>
		[JsonSerializable()]
		public class ElevenData
		{
			/// <summary>
			/// ガチャ結果
			/// 1.11連確定
			/// 2.11連の2の不確定枠
			/// 3.ブロンズ
			/// 4.銀
			/// 5.金
			/// </summary>
			public int gacha_result;
			/// <summary>
			/// Serverマスター選手データ
			/// </summary>
			public int pc_footballer_id;
			/// <summary>
			/// ユーザー選手データ
			/// </summary>
			public OwnedFootballerData user_footballer;
		}
		
		#endregion
		/// <summary>
		/// ガチャ演出
		/// </summary>
		public enum Status
		{
			NONE = 0,
			JOINED_TEAM = 1,		// チームに登録した
			EXCHANGED_MONEY = 2,	// バジフットポイントに交換
			SEND_TO_BOX = 3,		// 交換BOXに保存
			LEVEL_UP = 4			// レベルアップの完了
		}
	}
}
