/*
 * Requests the match opponent for a friend identified by user ID. The ID is appended as user_id to
 * the standard URL. On success the "opponent" entry of the reply is parsed into Opponent, which
 * stays null if the request or the parse fails.
 */
using System.Collections.Generic;
using System.Collections;

using ICSharpCode.SharpZipLib.GZip;




namespace Network
{
	public class MessageGetFriendMatchOpponent : Message
	{
		public int user_id { get; private set; }
		public OpponentData Opponent { get; private set; }

		public MessageGetFriendMatchOpponent(int _user_id, Callback callback)
			: base(Command.GetFriendMatchOpponents, callback)
		{
			Opponent = null;
			user_id = _user_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			url += string.Format("&user_id={0}", user_id);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			OpponentData opponent;
			if (!JsonHelper.FromJson<OpponentData>(data, out opponent, "opponent"))
			{
				return false;
			}
			Opponent = opponent;

			return true;
		}
	}
}
