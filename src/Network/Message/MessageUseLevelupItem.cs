/*
 * Spends a level-up item on one owned footballer, identified only by its id, then keeps the team,
 * owned footballers and formation ids the server sends back. SendContent always builds a body with
 * the id and returns true, with no check on the id's value. CallbackNetworkContent returns false
 * on a failed reply. Otherwise it runs the three static parsers in order and stops at the first
 * one that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;


namespace Network
{

	/// <summary>
	/// 選手レベルアップアイテムを消費するメッセージ 
	/// </summary>
	public class MessageUseLevelupItem : Network.Message
	{
		//取得したチームデータ
		public TeamData TeamData { get; private set; }
		//取得したオーナーされているフットボーラーデータ
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		//取得したフォーメーションデータ
		public List<int> Formations { get; private set; }
		//ターゲットとなるフットボーラID
		public long TargetId { get; private set; }
		
		
		/// <summary>
		/// レベルアップアイテムを消費するメッセージのコンストラクタ
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="user_footballer_id">ターゲットとなるフットボーラID</param>
		public MessageUseLevelupItem( Network.Message.Callback callback, long user_footballer_id )
			: base(Network.Command.UseLevelupItem, callback)
		{
			// Stored unchanged; an id of 0 or a negative id is still posted.
			TargetId = user_footballer_id;
		}

		#region Overrided from Network.Message
		/// <summary>
		/// 送信メッセージ
		/// </summary>
		/// <param name="url">リクエストのURL</param>
		/// <param name="data">リクエストデータ</param>
		/// <returns>送れるか送れないかの判定</returns>
		protected override bool SendContent( ref string url, ref System.Collections.IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
			
			// A new dictionary replaces whatever data came in, so the body holds exactly one key.
			data = new Dictionary<string, object>();
			data.Add( "user_footballer_id", TargetId );
			
			return true;
		}

		/// <summary>
		/// コールバック
		/// </summary>
		/// <param name="success">成功したかどうか</param>
		/// <param name="data">受け取ったデータ</param>
		/// <param name="statusCode">受け取ってきたステータスコード</param>
		/// <returns>受け取れるか受け取れないかの判定</returns>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Returning before parsing means a failed reply leaves all three properties at their
			// earlier values.
			if( !success ) {
				return false;
			}

			TeamData team;
			if( !GetTeamData( data, out team ) ) {
				return false;
			}
			this.TeamData = team;

			Dictionary<long, OwnedFootballerData> footballers;
			if( !GetOwnedFootballerData( data, out footballers ) ) {
				return false;
			}
			OwnedFootballers = footballers;

			List<int> formations;
			if( !GetFormationData( data, out formations ) ) {
				return false;
			}
			Formations = formations;

			return true;
		}
		#endregion	
			
#region FootballerDelSkillから持ってきた
		/// <summary>
		/// チームデータを取得
		/// </summary>
		/// <param name="data">探す元のデータ</param>
		/// <param name="team">チームデータ</param>
		/// <returns>成功したか失敗したか</returns>
		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			team = null;
			
			// NetworkTest.IsTest replaces the "user_team" lookup with a TeamData.SetTest object.
			if(!NetworkTest.IsTest){
				if(!JsonHelper.FromJson( data, out team, "user_team" )){
					return false;
				}
			}else{
				team = new TeamData().SetTest();
			}
			
			return true;
		}

		/// <summary>
		/// 所有されているフットボーラーのデータを取得
		/// </summary>
		/// <param name="data">探す元のデータ</param>
		/// <param name="footballers">データ</param>
		/// <returns>成功したか失敗したか</returns>
		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			
			if(!NetworkTest.IsTest){
				List<object> footballerSource;
				if(!Message.GetData( data, "user_footballers", out footballerSource )){
					return false;
				}
				
				Dictionary<long, OwnedFootballerData> tmp = new Dictionary<long, OwnedFootballerData>();
				// Example: two entries with ids 10 and 11 give a dictionary keyed 10 and 11. A
				// third entry that is a string instead of a dictionary makes the call return false
				// with footballers null.
				foreach(var o in footballerSource){
					var childData = o as IDictionary;
					if(childData == null){
						Debug.LogWarning( "wrong footballerSource" );
						return false;
					}
					
					OwnedFootballerData footballer;
					if(!JsonHelper.FromJson( childData, out footballer)){
						return false;
					}
					// Dictionary.Add throws on a repeated id, and nothing here catches it.
					tmp.Add(footballer.id, footballer);
				}
				footballers = tmp;
			}else{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			
			return true;	
		}

		/// <summary>
		/// フォーメーションのデータを取得
		/// </summary>
		/// <param name="data">探す元のデータ</param>
		/// <param name="formations">フォーメーションデータ</param>
		/// <returns>成功したか失敗したか</returns>
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;
			
			if(!NetworkTest.IsTest){
				List<object> rawData;
				if(!Message.GetData( data, "formation_ids", out rawData )){
					return false;
				}
				
				List<int> tmp = new List<int>();
				try{
					// A stray value such as "x" makes Convert.ToInt32 throw. The catch logs the
					// raw list and returns false, leaving formations null.
					foreach(var raw in rawData){
						tmp.Add(Convert.ToInt32(raw));
					}
				}catch(Exception e){
					Debug.LogWarning( "wrong formation_ids idnt=[" + rawData + "] e=" + e );
					return false;
				}
				formations = tmp;
			}else{
				// Test mode gives an empty list rather than null, so callers can iterate it
				// without a check.
				formations = new List<int>();
			}
			
			return true;
		}
#endregion
	};

}// namespace Network
