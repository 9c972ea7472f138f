/*
 * Saves the team formation by serializing TeamData as the body. A nonzero cup number is appended
 * to the URL as an extra query parameter. The callback stores the status code and always returns
 * true, so callers judge the outcome from status_Code.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// チーム情報保存.
	/// </summary>
	public class MessageSaveUserTeam : Message
	{
		/// <summary>
		/// 0 means no cup number is sent; the two-argument constructor sets it to 0.
		/// </summary>
		public int cup_number = 0;
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="teamData">フォーメーション情報</param>
		public MessageSaveUserTeam(Callback callback, TeamData teamData) 
			: base(Command.SaveUserTeam, callback, null)
		{
			this.TeamData = teamData;
			cup_number = 0;
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="teamData">フォーメーション情報</param>
		/// <param name="_cup_number">カップ番号</param>
		public MessageSaveUserTeam(Callback callback, TeamData teamData ,int _cup_number) 
			: base(Command.SaveUserTeam, callback, null)
		{
			this.TeamData = teamData;
			cup_number = _cup_number;
		}
		
		public TeamData TeamData { get; private set; }
		public StatusCode status_Code { get; private set; }
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			data = JsonHelper.ToJson(this.TeamData);

			if(cup_number != 0)
			{
				// Appended with "&" after the standard parameters, so a cup_number of 3 adds
				// "&cup_number=3" to the URL.
				url = url + string.Format("&cup_number={0}",cup_number); 
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Holds the default StatusCode until the callback runs.
			status_Code = statusCode;
			return true;
		}
	}
}
