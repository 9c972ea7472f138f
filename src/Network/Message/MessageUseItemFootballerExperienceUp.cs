/*
 * Spends an experience item on one owned footballer, chosen by ItemUtilizationMethod as either a
 * dry run that only gets the server's confirmation check or a real consumption. SendContent posts
 * the footballer id, the item id and the method as an int. CallbackNetworkContent then parses the
 * team, owned footballers, formation ids and finally the "status" footballer, stopping at the
 * first failure. The static parsers fall back to test data when NetworkTest.IsTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// 選手の経験値アップ用アイテムを消費するメッセージ
	/// </summary>
	public class MessageUseItemFootballerExperienceUp : Network.Message
	{
		/// <summary>
		/// 選手の経験値アップ用アイテムを利用する方法
		/// </summary>
		public enum ItemUtilizationMethod
		{
			/// <summary> 
			/// 練習試合に使うか、アカデミー新規育成前提で使うおうとすると、
			/// 「今使用するとすぐにアイテムを消費できなくなるが使用するか？」
			/// の確認フラグをハネる
			///
			/// 利用前提で確認をする
			///
			/// しかし実際に使うことはない
			/// </summary>
			DryRun,
			
			/// <summary>
			/// 上記と違ってサーバーの利用前提の確認をスルーして、実際にアイテムを消費
			/// </summary>
			ConsumeActually
		}
		
		public UserData user;

		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }
		
		/// <summary>
		/// 練習試合用新規育成カード機能で作り出した選手
		/// </summary>
		public OwnedFootballerData TargetFootballer { get; private set; }
		
		/// <summary>
		/// 経験値を増加させる選手のdb番号
		/// </summary>
		public long user_footballer_id { get; protected set; }
		
		/// <summary>
		/// アイテムDB番号
		/// </summary>
		public int item_id { get; protected set; }

		/// <summary>
		/// アイテム利用方法
		/// </summary>
		public ItemUtilizationMethod exec { get; protected set; }
		
		public MessageUseItemFootballerExperienceUp(Network.Message.Callback callback, long user_footballer_id, int item_id, ItemUtilizationMethod exec, Network.Message.CallbackErrorDialog callbackErrorDialog = null)
			: base(Network.Command.UseItemFootballerExperienceUp, callback, callbackErrorDialog)
		{
			this.user_footballer_id = user_footballer_id;
			this.item_id = item_id;
			this.exec = exec;
		}
		
		#region Overrided from Network.Message
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam( this.Command );
			Debug.LogError( exec );
			// An id of 0 returns false before any body is built, the same rule as the
			// skill-removal message.
			if( user_footballer_id != 0 ) {
				data = new Dictionary<string, object>();
				data.Add( "user_footballer_id",  user_footballer_id );
				data.Add( "item_id",             item_id );
				// The enum is sent as its underlying value: DryRun is 0 and ConsumeActually is 1,
				// since neither member sets an explicit value.
				data.Add( "exec", (int)exec );
			}
			else {
				return false;
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed reply returns at once and leaves every property at its previous value,
			// which is null on a fresh message.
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
			this.OwnedFootballers = footballers;
			
			List<int> formations;
			if( !GetFormationData( data, out formations ) ) {
				return false;
			}
			this.Formations = formations;
			
			OwnedFootballerData status;
			// Unlike the three helpers, this step has no test-mode branch, so the "status" key is
			// read from the response in every mode.
			if( !JsonHelper.FromJson<OwnedFootballerData>( data, out status, "status" ) ) {
				return false;
			}
			this.TargetFootballer = status;
			
			return true;
		}
		#endregion	
		
		#region 他で使うかも
		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			team = null;
			
			if(!NetworkTest.IsTest){
				if(!JsonHelper.FromJson( data, out team, "user_team" )){
					return false;
				}
			}else{
				team = new TeamData().SetTest();
			}
			
			return true;
		}
		
		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			
			if(!NetworkTest.IsTest){
				List<object> footballerSource;
				if(!Message.GetData( data, "user_footballers", out footballerSource )){
					return false;
				}
				
				Dictionary<long, OwnedFootballerData> tmp = new Dictionary<long, OwnedFootballerData>();
				// Each entry must itself be a dictionary. The first entry that is not one, or that
				// JsonHelper cannot map, fails the whole call and leaves footballers null.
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
					// Keys come from the parsed id, so a repeated id throws from Dictionary.Add
					// instead of overwriting the earlier entry.
					tmp.Add(footballer.id, footballer);
				}
				footballers = tmp;
			}else{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			
			return true;	
		}
		
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			// Starting at null means every false return gives the caller null, never a partial
			// list.
			formations = null;
			
			if(!NetworkTest.IsTest){
				List<object> rawData;
				if(!Message.GetData( data, "formation_ids", out rawData )){
					return false;
				}
				
				List<int> tmp = new List<int>();
				try{
					foreach(var raw in rawData){
						tmp.Add(Convert.ToInt32(raw));
					}
				}catch(Exception e){
					Debug.LogWarning( "wrong formation_ids idnt=[" + rawData + "] e=" + e );
					return false;
				}
				formations = tmp;
			}else{
				formations = new List<int>();
			}
			
			return true;
		}

		#endregion
	};

}// namespace Network
