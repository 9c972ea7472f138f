/*
 * Redeems a serial code for a campaign by sending the campaign ID and the serial. The reply's
 * status code is mapped onto four boolean flags that sort failure reasons into groups for the
 * caller, and on success the user's updated data is kept.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// キャンペーンのシリアルコードを使う
	/// </summary>
	public class MessageSerial : Network.Message {
		public MessageSerial( Callback _callback, string _campaignId, string _serial )
			: base ( Network.Command.Serial, _callback ) {
			CampaignId = _campaignId;
			Serial = _serial;
		}

		/// <summary>
		/// キャンペーンID
		/// </summary>
		public string CampaignId { get; private set; }
		/// <summary>
		/// シリアルコード
		/// </summary>
		public string Serial { get; private set; }
		/// <summary>
		/// キャンペーンとシリアルが合わない
		/// </summary>
		public bool IsDifferSerialId { get; private set; }
		/// <summary>
		/// キャンペーン期間外
		/// </summary>
		public bool IsOutsidePeriod { get; private set; }
		/// <summary>
		/// 実施済み(上限回数、シリアル使用済み)
		/// </summary>
		public bool IsPerformed { get; private set; }
		/// <summary>
		/// ユーザーが使用済み
		/// </summary>
		public bool IsUsed { get; private set; }
		/// <summary>
		/// 使用後の自分の情報
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			_url = GetUrlWithBaseParam( Command );

			_data = new Dictionary<string,System.Object>();
			_data.Add( "campaign_id", CampaignId );
			_data.Add( "serial", Serial );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Three different codes (unknown campaign, campaign and serial not matching, unknown
			// serial) all collapse into this one flag, so the caller cannot tell them apart
			// through it.
			IsDifferSerialId = statusCode == Network.StatusCode.CAMPAIGN_ID_IS_NOT_FOUND
			                || statusCode == Network.StatusCode.CAMPAIGN_ID_AND_SERIAL_NOT_MATCH
			                || statusCode == Network.StatusCode.CAMPAING_SERIAL_IS_NOT_FOUND;
			// Each flag is computed on every reply, so a flag left true by an earlier use of the
			// same object is cleared.
			IsOutsidePeriod  = statusCode == Network.StatusCode.CAMPAIGN_EXPIRED;
			// Both a campaign-wide exhaustion and a serial already used by anyone land here,
			// separate from IsUsed, which covers only the current user having redeemed it.
			IsPerformed      = statusCode == Network.StatusCode.CAMPAIGN_ALREADY_USED
			                || statusCode == Network.StatusCode.CAMPAIGN_SERIAL_ALREADY_USED;
			IsUsed           = statusCode == Network.StatusCode.CAMPAIGN_USER_ALREADY_USED;
			// The flags above are set before this check, because they are meant to explain a
			// failure.
			if ( !success ) { return false; }

			UserData user_data;
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			// MyData is assigned only once "user" parses; on any failure it stays null.
			MyData = user_data;
			return true;
		}
	}
}
