/*
 * Sends a use-item request that carries one item id. On a successful reply it keeps the user
 * record parsed from the response. SendContent serializes the ItemSendData built in the
 * constructor as the request body. CallbackNetworkContent passes the reply to GetUserData, which
 * in test mode returns a SetTest user instead of reading the "user" key.
 */
using System.Collections;
using Network;

namespace Network {
	public class MessageUseItem : Message {
		/// <summary>
		/// Stays null until a reply has been parsed successfully.
		/// </summary>
		public UserData UserData { get; private set; }
		private ItemSendData itemSendData;

		public MessageUseItem(Callback callback, int itemId) : base(Network.Command.UseItem, callback) {
			this.itemSendData = new ItemSendData(itemId);
		}

		protected override bool SendContent(ref string url, ref IDictionary data) {
			url = GetUrlWithStandardParam(this.Command);

			if (this.itemSendData != null) {
				data = JsonHelper.ToJson(this.itemSendData);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode){ 
			if (!success) {
				return false;
			}

			UserData user;
			if(!GetUserData(data, out user)){
				return false;
			}
			this.UserData = user;

			return true;
		}

		public static bool GetUserData(IDictionary data, out UserData user){
			if(!NetworkTest.IsTest){
				if(!JsonHelper.FromJson( data, out user, "user" )){
					return false;
				}
			}else{
				user = new UserData().SetTest();
			}

			return true;
		}

		[System.Serializable]
		[JsonSerializable]
		public class ItemSendData : DataBase.DataBasis{
			public readonly int item_id;

			public ItemSendData(int itemId){
				this.item_id = itemId;
			}
		}
	}
	
}
