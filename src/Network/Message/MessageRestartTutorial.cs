using System.Collections;

namespace Network
{
	/// <summary>
	/// MessageRestartTutorial
	/// </summary>
	public class MessageRestartTutorial : Message
	{
		public MessageRestartTutorial(Callback callback) : base(Command.RestartTutorial, callback)
		{
		}

		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// No data dictionary is built, so the request carries only the URL parameters.
			url = GetUrlWithBaseParam(Command);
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
			// The response body is ignored, and only the success flag decides the result.
			if (!success) {
				return false;
			}

			return true;
		}
	}
}
