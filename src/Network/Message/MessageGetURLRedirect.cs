using System.Collections;

namespace Network
{
	/// <summary>
	/// URL取得リクエスト
	/// </summary>
	public class MessageGetURLRedirect : Message
	{
		/// <summary>
		/// 処理結果コード
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// なし
			/// </summary>
			Non,

			/// <summary>
			/// 成功
			/// </summary>
			Success,

			/// <summary>
			/// バージョン不一致
			/// </summary>
			ErrorVersion,

			/// <summary>
			/// メンテナンス
			/// </summary>
			ErrorMaintenance,

			/// <summary>
			/// サーバーエラー
			/// </summary>
			ErrorServer,

			/// <summary>
			/// ネットワークエラー
			/// </summary>
			ErrorNetwork,

			/// <summary>
			/// Kind follows the six real codes, so its value is 6.
			/// </summary>
			Kind,
		}

		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetURLRedirect(int _client_version, Callback _callback) : base(
			Command.GetURLRedirect,
			_callback,
			null
		)
		{
			// ResultCode stays Non until a callback sets it.
			ResultCode = Result.Non;
			ClientVersion = _client_version;
		}

		/// <summary>
		/// 遷移先URL取得処理の結果コード
		/// </summary>
		public Result ResultCode { get; private set; }

		/// <summary>
		/// クライアントバージョン
		/// </summary>
		public int ClientVersion { get; private set; }

		/// <summary>
		/// 取得した遷移先URL
		/// ※ResultCode=Successの時に有効。
		/// </summary>
		public string URL { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				// StatusCode.Non becomes a network error and maintenance maps to its own code.
				// Every other status counts as a server error.
				switch (statusCode)
				{
					case StatusCode.Non: ResultCode = Result.ErrorNetwork; break;
					case StatusCode.MAINTAINANCE: ResultCode = Result.ErrorMaintenance; break;
					default: ResultCode = Result.ErrorServer; break;
				}
				return false;
			}
			
			string url;
			// A missing url returns false with ResultCode still Non, not one of the error codes.
			if (!GetData(data, "url", out url))
				return false;
			URL = url;
			
			ResultCode = Result.Success;

			return true;
		}
	}
}
