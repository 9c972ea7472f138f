/*
 * Tells the server that a night cup result has been viewed. The schedule ID is stored in
 * CupScheduleID, the same property name the cup message uses. The callback parses nothing and
 * returns the success flag.
 */
using System.Collections;
using ICall = System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 夜間リーグ戦・閲覧完了送信.
	/// </summary>
	public class MessageSaveNightCupResultViewed : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_schedule_id">カップ戦スケジュールID</param>
		/// <param name="callback">コールバック</param>
		/// <param name="callbackErrorDialog">エラーに関するコールバック</param>
		public MessageSaveNightCupResultViewed(int _schedule_id ,Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveNightCupResultViewed, callback, callbackErrorDialog)
		{
			CupScheduleID = _schedule_id;
		}
		
		/// <summary>
		/// カップ戦スケジュールID.
		/// </summary>
		public int CupScheduleID
		{
			get;
			private set;
		}
		
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// URL
			url = this.GetUrlWithStandardParam(Command);
			
			// data
			ICall.Dictionary<string, object> data_send = new ICall.Dictionary<string, object>();
			// The key differs from the regular cup message ("cup_schedule_id"), even though the
			// property name is the same.
			data_send.Add("night_cup_schedule_id", CupScheduleID);
			
			data = data_send;
			
			return true;
		}
		
		/// <summary>
		/// No response fields are read.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}
			
			return true;
		}
	}
}
