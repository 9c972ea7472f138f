using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Trading footballers with a friend, from the menu bar's trade entry.</summary>
public class TradeTests : GameTest
{
	const string Dialog = "DialogManager(Clone)/prefabDialog(Clone)/";
	const string Friend = "Trade/friendList/itemPrefab(Clone)/";
	static string Text(string path) { return ((Label)GameObject.Find(path).GetComponent(typeof(Label))).Text; }

	[Fact]
	public void AProposalToAFriendIsSentAndCanBeWithdrawn()
	{
		StartAtTop();
		int from = Server.Log.Count;
		GameStateManager.GotoSceneFromMenuBar(GameScene.Trade, null);
		FrameRunner.RunFrames(30);
		Assert.Equal(new[] { "notify_trade", "get_trade", "get_user_team", "get_trade_status_of_friends" }, Apis(from).Skip(Apis(from).Length - 4));
		Assert.Equal("Kawasaki Rovers", Text(Friend + "labelName"));
		Assert.Equal("Trade Request", Text(Friend + "buttonBluePrefab(Clone)/view"));

		// to the footballers that may be given: the one not in the team is picked (the benched one cannot be)
		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(10);
		var reserve = Object.FindObjectsOfType(typeof(TradePlayerListPanel)).Cast<TradePlayerListPanel>().Single(p => p.data.id == 100117);
		((UIButton)reserve.transform.Find("onClickCheckBox").GetComponent(typeof(UIButton))).Tap();
		FrameRunner.Step();
		Tap("Trade/playerDeciButton");
		FrameRunner.RunFrames(5);
		Tap("Trade/OnClickItemDecide");
		FrameRunner.RunFrames(30);
		Assert.Equal("Kawasaki Rovers", Text("Trade/GetLabel"));
		Assert.Equal("Barcode FC", Text("Trade/ReleaseLabel"));
		Assert.Equal(PcFootballerDataManager.Get(17).name, Text("Trade/tradeList1/itemPrefab(Clone)/footballerNameLabel"));

		from = Server.Log.Count;
		Tap("Trade/confirmOkButton");
		FrameRunner.RunFrames(2);
		Tap(Dialog + "buttonYes/prefab(Clone)");
		FrameRunner.RunFrames(30);
		Assert.Contains("propose_trade {\"to_user_id\":\"1002\",\"user_footballer_id1\":\"100117\"}", Server.Log.Skip(from).Single(l => l.StartsWith("propose_trade ")));
		Assert.Contains("[Label \"Trade Request Success\"]", Program.Dump());
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(30);
		// the list again, the friend now with the proposal
		Assert.Equal("Trade Request Now Team", Text("Trade/FriendTitleLabel"));
		Assert.Equal("Trade Confirm", Text(Friend + "buttonBluePrefab(Clone)/view"));

		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(30);
		Assert.Equal("Trade Cancel", Text("Trade/confirmOkButton/view"));
		from = Server.Log.Count;
		Tap("Trade/confirmOkButton");
		FrameRunner.RunFrames(2);
		Tap(Dialog + "buttonYes/prefab(Clone)");
		FrameRunner.RunFrames(30);
		Assert.Contains("cancel_trade {\"trade_id\":\"1\"}", Server.Log.Skip(from).Single(l => l.StartsWith("cancel_trade ")));
		Assert.Contains("[Label \"Trade Request Cancel\"]", Program.Dump());
	}
}
