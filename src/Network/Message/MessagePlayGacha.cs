/*
 * Draws from a gacha group under Command.PlayGacha, sending the group id, is_my_ticket and cost in
 * the body. SendContent clears TeamData and OwnedFootballer before each send, so values from an
 * earlier response don't linger. On failure, CallbackNetworkContent maps specific status codes
 * onto the Is* flags. On success it reads the footballer id, the result Status, the team via
 * MessageGetUserTeam.GetTeamData, the owned footballer and the user, in that order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ガチャを引く
	/// </summary>
	public class MessagePlayGacha : Message
	{
		/// <summary>
		/// The numbers match the gacha_result values in the response, which is cast straight into
		/// this enum.
		/// </summary>
		public enum Status
		{
			NONE = 0,
			JOINED_TEAM = 1,
			EXCHANGED_MONEY = 2,
			SEND_TO_BOX = 3,
			LEVEL_UP = 4,
			EX_LEVEL_UP = 5,
			SAME_AND_SEND_TO_BOX = 6, // Sを手に入れてると、違うといいつつ同じのが来とる件
		}

		public MessagePlayGacha(Message.Callback callback, int gachaGroupId , int myticket,int cost)
			: base(Network.Command.PlayGacha, callback)
		{
			this.GachaGroupId = gachaGroupId;
			this.GachaPcFootballerStatus = Status.NONE;
			this.MyTicket = myticket;
			this.Cost = cost;
			Debug.Log( "MessagePlayGacha:" +  GachaGroupId );
		}

		/// <summary> ガチャグループID </summary>
		public int GachaGroupId { get; private set; }
		public int MyTicket { get; private set; }
		public int Cost { get; private set; }

		/// <summary> 選手ID </summary>
		public int GachaPcFootballerId { get; private set; }

		/// <summary> ガチャ結果 </summary>
		public Status GachaPcFootballerStatus { get; private set; }

		/// <summary> ユーザチーム情報 </summary>
		public TeamData TeamData { get; private set; }

		/// <summary> 所有選手情報 </summary>
		public OwnedFootballerData OwnedFootballer { get; private set; }

		public UserData MyData { get; private set; }

		public bool IsNotEnoughMoney { get; private set; }
		public bool IsNotEnoughGamePoint { get; private set; }
		public bool IsInvalidPaymentMethod { get; private set; }
		public bool IsNgDiffPoint { get; private set; }
		public bool IsOutOfPeriod { get; private set; } // 期間外エラー 

		/// <summary>
		/// Stored for both success and failure, so codes without a dedicated flag can still be
		/// inspected.
		/// </summary>
		public StatusCode StatusCode { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add("gacha_group_id", GachaGroupId);
			data.Add("is_my_ticket", MyTicket);
			data.Add("cost", Cost);
			Debug.Log("gacha_group_id:" + data["gacha_group_id"]);
			int i = 0;
			while (data["gacha_group_id"] == null)
			{
				data.Add("gacha_group_id", GachaGroupId);
				i++;
				if (i > 10)
				{
					break;
				}
			}
			this.TeamData = null;
			this.OwnedFootballer = null;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			this.StatusCode = statusCode;
			if (!success)
			{
				IsInvalidPaymentMethod = (statusCode == StatusCode.INVALID_PAYMENT_METHOD);
				IsNotEnoughMoney = (statusCode == StatusCode.NOT_ENOUGH_MONEY);
				IsNotEnoughGamePoint = (statusCode == StatusCode.NOT_ENOUGH_GAME_POINT);
				// Any of the three point-difference codes sets the one IsNgDiffPoint flag. In this
				// code the flag is only ever assigned true.
				if (StatusCode.GACHA_NG_DIFF_BFB_POINT == statusCode
				|| StatusCode.GACHA_NG_DIFF_CLUB_MOMEY == statusCode
				|| StatusCode.GACHA_NG_DIFF_FRIEND_POINT == statusCode)
				{
					IsNgDiffPoint = true;
				}

				IsOutOfPeriod = (statusCode == StatusCode.GACHA_NOT_ACTIVE);
				return false;
			}

			if (!NetworkTest.IsTest)
			{
				int tempI = 0;
				// tempI is reused for the footballer id and then the result. A failed read returns
				// false with earlier properties already set.
				if (!GetData(data, "pc_footballer_id", out tempI )) { return false; }
				GachaPcFootballerId = tempI;
				if (!GetData(data, "gacha_result", out tempI)) { return false; }
				GachaPcFootballerStatus = (Status)tempI;
				
				TeamData teamData;
				if (!MessageGetUserTeam.GetTeamData(data, out teamData )) { return false; }
				this.TeamData = teamData;
				
				OwnedFootballerData footballer;
				if (!JsonHelper.FromJson(data, out footballer, "user_footballer")) { return false; }
				this.OwnedFootballer = footballer;

				UserData user;
				if (!JsonHelper.FromJson(data, out user, "user")) { return false; }
				MyData = user;
			}
			else
			{
				// Under NetworkTest.IsTest the response is not read, and fixed values are set
				// instead. TeamData and OwnedFootballer keep the null that SendContent gave them.
				GachaPcFootballerId = 1001;
				GachaPcFootballerStatus = Status.JOINED_TEAM;
			}

			return true;
		}
	}
}
