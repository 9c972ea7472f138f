/*
 * Loads master data directly, outside the login flow. GetMasters sends MessageGetMasters, steps
 * frames until it finishes, and fails the test unless it succeeded. Its Versions and Datas then go
 * to GameTotalDataManager, or one table to a single manager. SetupMasters is the public entry
 * other tests use to get tables set up as login does.
 */
using System.Linq;
using Network;
using UnityEngine;
using Xunit;

public class MasterDataTests : EngineTest
{
	static MessageGetMasters GetMasters()
	{
		var message = new MessageGetMasters(m => true);
		message.Send();
		// The 300-frame cap ends the wait on a request that never finishes. The IsSuccess check
		// then fails the test instead of hanging.
		for (int i = 0; i < 300 && !message.IsDone; i++) FrameRunner.Step();
		Assert.True(message.IsSuccess);
		return message;
	}

	/// <summary>Master data as the login sets it up.</summary>
	public static void SetupMasters()
	{
		MessageGetMasters masters = GetMasters();
		GameTotalDataManager.Instance.SetupAll(masters.Versions, masters.Datas);
	}

	[Fact]
	public void TablesHandedOverByGetMastersAreReadThroughTheManagersLookups()
	{
		MessageGetMasters masters = GetMasters();
		GameTotalDataManager data = GameTotalDataManager.Instance;
		// With the same Versions, CheckUpdateAll reports an update needed before SetupAll and none
		// after it.
		Assert.True(data.CheckUpdateAll(masters.Versions));
		data.SetupAll(masters.Versions, masters.Datas);
		Assert.False(data.IsSetuping);
		Assert.False(data.CheckUpdateAll(masters.Versions));

		Assert.Equal(30, GameConstantDataManager.Get("NETWORK_TIME_OUT_SEC").intValue);
		Assert.Equal(new[] { 12, 13, 14, 15, 16 }, GachaDataManager.MakeList(1).Select(g => g.pc_footballer_id));
		Assert.Equal("★★", RarityDataManager.Get(2).name);
		Assert.Equal("ホームシャツ", ItemDataManager.Get(1).name);
		Assert.Equal("購入の処理が終わっていません。再送信しますか？", TextDataManager.Change("C_ANDROID_BFB_POINT_RETRY_CONFIRM"));
	}

	[Fact]
	public void ATableThatDoesNotParseKeepsTheDataItHad()
	{
		MessageGetMasters masters = GetMasters();
		Assert.True(GachaDataManager.Instance.Setup(masters.Datas["gachas"], 1));
		// Version 1 parses and is accepted. A truncated table under version 2 is refused, and the
		// manager keeps its five gachas and version 1.
		Assert.False(GachaDataManager.Instance.Setup("[{\"id\": 1, \"gacha_group_id\": ", 2));
		Assert.Equal(5, GachaDataManager.MakeList(1).Length);
		Assert.Equal(1, GachaDataManager.Instance.MasterVersion);
	}

	[Fact]
	public void TextsShippedWithTheGameAreThereBeforeTheServerAnswers()
	{
		// LocalSetup fills texts without any request, so Change already resolves a key here.
		TextDataManager.Instance.LocalSetup();
		Assert.Equal("データのダウンロードに失敗しました。", TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"));
	}
}
