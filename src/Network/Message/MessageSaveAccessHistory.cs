using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageSaveAccessHistory
	/// </summary>
	public class MessageSaveAccessHistory : Message
	{
		public MessageSaveAccessHistory(int to_id, int scene_id, Callback callback) : base(Command.SaveAccessHistory, callback)
		{
			ToID = to_id;
			SceneID = scene_id;
		}

		public int ToID { get; private set; }
		public int SceneID { get; private set; }
		/// <summary>
		/// 自分のデータ.
		/// ログインポーナスを受け取った時等々変更があった際は返してくれる
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string,object>();

			// Both IDs are sent as strings, unlike most messages here, which add ints directly.
			data.Add("to_id", ToID.ToString());
			data.Add("scene_id", SceneID.ToString());
			return true;
		}
		
		/// <summary>
		/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
		/// </summary>
		/// <returns>The network content.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">data</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			
			UserData dataMyData = null;
			// Every successful response must contain "user". Without it the message fails and
			// MyData stays null.
			if (!JsonHelper.FromJson<UserData>(data, out dataMyData, "user"))
			{
				return false;
			}
			
			MyData = dataMyData;

			return true;
		}
	}
}
