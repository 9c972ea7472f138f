/*
 * Fetches legend helper footballer entries for a list of user ids under
 * Command.GetUserLegendHelperFootballer. The constructor copies the ids into userList. SendContent
 * appends the positive ones to the URL as one comma-separated user_id parameter.
 * CallbackNetworkContent turns each element of user_legend_helper_footballer_info into a
 * UserLegendHelperFootballerData. Any malformed entry fails the whole parse, so LegendHelperList
 * is assigned only when every entry was read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// レジェンド助っ人選手情報取得
	public class MessageGetUserLegendHelperFootballer : Message
	{
		#region SendParameter
		// 送信データ
		public int[] userList;
		#endregion

		/// <summary>
		/// _userList must not be null, because its Count is read before anything else.
		/// </summary>
		public MessageGetUserLegendHelperFootballer(List<int> _userList , Message.Callback callback , Message.CallbackErrorDialog callbackErrorDialog = null )
		 : base( Network.Command.GetUserLegendHelperFootballer, callback , callbackErrorDialog)
		{
			userList = new int[ _userList.Count];
			for( int i = 0 ; i < _userList.Count ; ++i)
			{
				userList[ i ] = 0;
			}
			for( int i = 0 ; i < _userList.Count ; ++i)
			{
				userList[ i ] = _userList[ i ];
			}
		}

		#region RetriveParameter
		public List<UserLegendHelperFootballerData> LegendHelperList { get; private set; }

		[JsonSerializable]
		public class UserLegendHelperFootballerData
		{
			public UserData				user;
			public OwnedFootballerData	user_footballer;
			public OwnedFootballerType	footballer_type;
			public int					footballer_id;
			public BarcodeFootballerData	footballer;
		}
		#endregion

		protected override bool SendContent(ref string url , ref IDictionary data)
		{
			url = GetUrlWithStandardParam( Command );
			
			// A null or empty list adds no user_id parameter at all.
			if( this.userList != null && this.userList.Length > 0 )
			{
				url += string.Format( "&user_id=");
				// Ids of zero or below are skipped. A comma is added only once the URL no longer
				// ends with "=", that is, after the first written id. For {5, 0, 12} this appends
				// &user_id=5,12, and for {0, 0} just &user_id=.
				for( int i = 0 ; i < userList.Length ; ++i)
				{
					if( userList[ i ] > 0 )
					{
						if( !url.EndsWith( "=" ) )
						{ 
							url += string.Format( "," );
						}
						url += string.Format( "{0}", userList[ i ] );
					}
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success , IDictionary data , StatusCode statusCode)
		{
			if( !success )
				return false;

			//--------------------------------------------
			// レスポンスデータのデシリアライズ解析
			//--------------------------------------------
			
			// リストより取得
			List<object> legendHelperSource = null;
			// If GetData gives back a null list, the loop is skipped and LegendHelperList becomes
			// empty.
			if( !GetData( data , "user_legend_helper_footballer_info" , out legendHelperSource ) )
				return false;
			
			List<UserLegendHelperFootballerData> legendHelperList = new List<UserLegendHelperFootballerData>();
			if( null != legendHelperSource )
			{
				foreach( var item in legendHelperSource ) 
				{
					// リストからの辞書
					IDictionary itemData = item as IDictionary;
					if( null == itemData ) {
						Debug.LogWarning( "wrong dicData" );
						return false;
					}
					
					// Both are scratch variables reused across keys. userdata holds the user,
					// user_footballer and footballer sub-dictionaries in turn, and footballer_type
					// holds both the footballer_type and footballer_id numbers.
					IDictionary userdata = null;
					int? footballer_type = 0;
					
					if( !GetData( itemData , "user" , out userdata ) ) { Debug.Log( "error user" ) ; return false; }
					UserData user = null;
					if( !JsonHelper.FromJson( userdata , out user ) ) { Debug.Log( "error" ) ; return false; }
                    if( !GetData(itemData , "user_footballer", out userdata)) { Debug.Log("error user_footballer"); return false; }
					OwnedFootballerData user_footballer = null;
                    if(!JsonHelper.FromJson( userdata, out user_footballer)) { Debug.Log("error"); return false; }
					footballer_type = 0;
					if(!JsonUtility.GetData(itemData , "footballer_type" , out footballer_type )) { Debug.Log("error footballer_type") ; return false; }
                    // A null number becomes 0. For example, a null footballer_id gives
                    // footballer_id 0 in the entry.
                    int cFootballerType = (null != footballer_type) ? (int)footballer_type : 0;
					footballer_type = 0;
					if(!JsonUtility.GetData(itemData , "footballer_id" , out footballer_type )) { Debug.Log("error footballer_id") ; return false; }
                    int cFootballerId = (null != footballer_type) ? (int)footballer_type : 0;
					if(!GetData(itemData , "footballer" , out userdata )) { Debug.Log("error footballer") ; return false; }
					BarcodeFootballerData footballer = null;
                    if(!JsonHelper.FromJson( userdata, out footballer )) { Debug.Log("error"); return false; }

					// 情報セット
					UserLegendHelperFootballerData legendHelperData = new UserLegendHelperFootballerData();
					legendHelperData.user = user;
					legendHelperData.user_footballer = user_footballer;
					// The int is cast without a range check, so a number with no named
					// OwnedFootballerType member is kept as an unnamed enum value.
					legendHelperData.footballer_type = (OwnedFootballerType)cFootballerType;
					legendHelperData.footballer_id = cFootballerId;
					legendHelperData.footballer = footballer;
					
					legendHelperList.Add( legendHelperData );
				}
			}
			Debug.Log( "HelperList: " + legendHelperList.Count);
			// Assigned only after the loop, so a failed entry leaves any earlier list in place.
			LegendHelperList = legendHelperList;
			return true;
		}
	}
}
