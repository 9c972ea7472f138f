/*
 * Checks the Network message classes against the local game server. A message is sent, and frames
 * are stepped until it reports done. Its success flag, error type and parsed data are then
 * compared with what the server was made to answer. Result codes are forced per API and set back
 * in finally, a server that was started and then stopped gives a URL that answers nothing, and one
 * test feeds an answer straight to the private callback.
 */
using System.Reflection;
using Network;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
	/// <summary>
	/// Sends the message, then steps up to 300 frames while it is not done, so the answer is
	/// handled by the frame loop. A message still pending after that fails the assertion instead of
	/// hanging the test; the same message is returned so the caller can read its result.
	/// </summary>
	static T Send<T>(T message) where T : Message
	{
		message.Send();
		for (int i = 0; i < 300 && !message.IsDone; i++) FrameRunner.Step();
		Assert.True(message.IsDone);
		return message;
	}

	[Fact]
	public void MasterVersionsAreReadFromTheServersAnswer()
	{
		var message = Send(new MessageGetMasterVersions(m => true));
		Assert.True(message.IsSuccess);
		Assert.Equal(ErrorType.Non, message.ErrorType);
		Assert.Equal(1, message.Versions["game_constants"]);
		Assert.True(message.Versions.ContainsKey("text_resources"));
	}

	[Theory]
	[InlineData(100, ErrorType.Maintainance)]
	[InlineData(3, ErrorType.Session)]
	public void AnErrorCodeOfTheServerIsReportedAsItsErrorType(int code, ErrorType expected)
	{
		// The forced code stays on the shared server, so the finally block sets it back to 0 even
		// when an assertion fails.
		Server.ForceResultCode("get_application_status", code);
		try
		{
			var message = Send(new MessageGetApplicationStatus(m => true));
			Assert.False(message.IsSuccess);
			Assert.Equal(expected, message.ErrorType);
		}
		finally { Server.ForceResultCode("get_application_status", 0); }
	}

	[Fact]
	public void AServerThatDoesNotAnswerIsAConnectionError()
	{
		// Starting a server and stopping it at once leaves a URL on which nothing listens; the
		// game is pointed there, and null is set again in finally whatever the outcome.
		var dead = GameServer.Server.Start();
		dead.Stop();
		NetworkDefine.SetSeverURL(dead.Url);
		try
		{
			var message = Send(new MessageGetApplicationStatus(m => true));
			Assert.False(message.IsSuccess);
			Assert.Equal(ErrorType.Connect, message.ErrorType);
		}
		finally { NetworkDefine.SetSeverURL(null); }
	}

	[Fact]
	public void AnAnswerWithoutResultCodeFails()
	{
		var message = new MessageGetApplicationStatus(m => true);
		// CallbackNetwork is non-public, so it is invoked through reflection with a body that
		// holds only a time field; with no result_code in it, the message ends done but failed,
		// with ErrorType.Etc.
		typeof(Message).GetMethod("CallbackNetwork", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(message, new object[] { "test", true, "{\"time\":\"" + System.DateTime.Now.ToString("yyyyMMdd HHmmss") + "\"}" });
		Assert.True(message.IsDone);
		Assert.False(message.IsSuccess);
		Assert.Equal(ErrorType.Etc, message.ErrorType);
	}
}
