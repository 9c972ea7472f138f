/*
 * Saves the team formation for legend matches by serializing the whole TeamData as the request
 * body. The callback only stores the status code and returns true whatever the success flag is, so
 * callers must judge the outcome from status_Code.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// チーム情報保存.
	/// </summary>
	public class MessageSaveLegendUserTeam : Message
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="teamData">フォーメーション情報</param>
		public MessageSaveLegendUserTeam(Callback callback, TeamData teamData) 
			: base(Network.Command.SaveLegendUserTeam, callback, null)
		{
			this.TeamData = teamData;
		}

		public TeamData TeamData { get; private set; }

		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			data = JsonHelper.ToJson(this.TeamData);
			
			return true;
		}

		/// <summary>
		/// Holds the default StatusCode until the callback runs.
		/// </summary>
		public StatusCode status_Code { get; private set; }
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			return true;
		}
	}
}
