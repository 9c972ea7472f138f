/*
 * Campaign variant of the barcode check. It sends the same query under its own command, lets the
 * base class parse exist, award and footballer_id, then maps campaign status codes to four flags.
 * On success it also requires campaign_serial, the list of campaign items and the user data, and
 * only then returns the base class's result.
 */
using System.Collections.Generic;
using System.Collections;
using System;

namespace Network {
	/// <summary>
	/// バーコードチェック (キャンペーン用)
	/// </summary>
	public class MessageCheckBarcodeIdWithCampaignSerial : MessageCheckBarcodeId {

		public MessageCheckBarcodeIdWithCampaignSerial( Callback callback, string code, int nCheckDigit)
			: base( Network.Command.CheckBarcodeIdWithCampaignSerial, callback , code, nCheckDigit) {
		}


		/// <summary>
		/// キャンペーンシリアルか
		/// </summary>
		public bool IsCampaignSerial { get; private set; }

		/// <summary>
		/// キャンペーン違いのシリアルＩＤ入力
		/// </summary>
		public bool IsDifferSerialId { get; private set; }
		
		/// <summary>
		/// 開催期間外のシリアルＩＤ入力
		/// </summary>
		public bool IsOutsidePeriod { get; private set; }
		/// <summary>
		/// 実施済みのシリアルID入力
		/// </summary>
		public bool IsPerformed { get; private set; }
		/// <summary>
		/// 他ユーザが実施済みのシリアルID入力
		/// </summary>
		public bool IsUsed { get; private set; }

		/// <summary>
		/// ユーザデータ
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// もらえるアイテムの一覧
		/// </summary>
		public List<CampaignSerialItemData> CampaignSerialItemList { get; private set; }

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// The base call runs first and sets IsInvalidBarcode and the exist, award and
			// footballer fields. Its result is kept in ret and returned at the end, so a false
			// from the base still fails the request even when the campaign fields parse.
			bool ret = base.CallbackNetworkContent( success, data, statusCode );

			// The four flags are reset on every reply, then set from the status: IsDifferSerialId
			// by two serial codes, IsOutsidePeriod by campaign-not-found and expired, IsPerformed
			// by two already-used codes, and IsUsed only by the user-already-used code.
			IsDifferSerialId = false;
			IsOutsidePeriod = false;
			IsPerformed = false;
			IsUsed = false;
			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_ID_AND_SERIAL_NOT_MATCH) IsDifferSerialId = true;		// キャンペーン違いのシリアルＩＤ入力
			if (statusCode == Network.StatusCode.BARCODE_CAMPAING_SERIAL_IS_NOT_FOUND) IsDifferSerialId = true;
			
			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_ID_IS_NOT_FOUND) IsOutsidePeriod = true;			// 開催期間外のシリアルＩＤ入力
			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_EXPIRED) IsOutsidePeriod = true;

			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_SERIAL_ALREADY_USED) IsPerformed = true;				// 実施済みのシリアルID入力
			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_ALREADY_USED) IsPerformed = true;

			if (statusCode == Network.StatusCode.BARCODE_CAMPAIGN_USER_ALREADY_USED) IsUsed = true;					// 他ユーザが実施済みのシリアルID入力


			// On failure only the flags above are meaningful; IsCampaignSerial, the item list and
			// UserData keep their earlier values.
			if (success == false) return false;

			// キャンペーンシリアルかどうか
			bool isCampaignSerial = false;
			// campaign_serial is required on success, and a reply without it is rejected.
			if (GetData(data, "campaign_serial", out isCampaignSerial) == false) return false;
			IsCampaignSerial = isCampaignSerial;

			List<CampaignSerialItemData> campaignSerialItemList;
			if ( !GetCampaignSerialItemData( data, out campaignSerialItemList )) return false;
			CampaignSerialItemList = campaignSerialItemList;

			UserData myUserData;
			// If the user data cannot be read, this returns false even though IsCampaignSerial and
			// the item list were already assigned.
			if (MessageGetUser.GetUserData( data, out myUserData ) == false) return false;
			this.UserData = myUserData;
			return ret;
		}


		/// <summary>
		/// Builds the item list from the campaign_serial_items array. On any failure list stays
		/// null and false is returned.
		/// </summary>
		private static bool GetCampaignSerialItemData( IDictionary data, out List<CampaignSerialItemData> list ) {
			list = null;

			// In test mode the array is not read, and an empty list is returned as success.
			if (!NetworkTest.IsTest) {
				List<Object> campaignSerialItems;
				if (!GetData( data, "campaign_serial_items", out campaignSerialItems ))return false;

				List<CampaignSerialItemData> ret = new List<CampaignSerialItemData>();
				// The key must exist, but a null value gives an empty list rather than a failure.
				if ( campaignSerialItems != null ) {
					foreach ( var obj in campaignSerialItems ) {
						var itemSource = obj as IDictionary;
						// One element that is not a JSON object, or that fails conversion, rejects
						// the whole list.
						if ( itemSource == null ) {
							UnityEngine.Debug.LogWarning( "wrong itemSource" );
							return false;
						}

						CampaignSerialItemData item;
						if ( !JsonHelper.FromJson( itemSource, out item ) )return false;
						ret.Add( item );
					}
				}
				list = ret;

			}else {
				list = new List<CampaignSerialItemData>();
			}

			return true;
		}

		/// <summary>
		/// 報酬 (type:1 の場合のみデータあり) 保持用
		/// </summary>
		[JsonSerializable] public class CampaignSerialItemData {
			/// <summary>
			/// Values that the type field is compared against.
			/// </summary>
			public const int TYPE_FOOTBALLER = 0;							//0: 選手
			public const int TYPE_ITEM = 1;												//1: アイテム
			
			public int barcode_campaign_award_id;	//バーコードのキャンペーン特 
			public int type;						//アイテム種別
			public int type_id;					//アイテムＩＤ	※選手ID or アイテムのＩＤ
			public int type_cnt;					//アイテム数		※選手を複数人個別で所持する可能性があるため、表記を　ID($) と表す
		}

	}
}
