using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Trading footballers with a friend, from the menu bar's trade entry.</summary>
public class TradeTests : GameTest
{
	/// <summary>
	/// Prefix of the dialog's path, joined to button names such as "buttonYes/prefab(Clone)".
	/// </summary>
	const string Dialog = "DialogManager(Clone)/prefabDialog(Clone)/";
	/// <summary>
	/// Path of the first friend's row in the trade list. Only one row is addressed, so the row
	/// under test must come first.
	/// </summary>
	const string Friend = "Trade/friendList/itemPrefab(Clone)/";
	/// <summary>
	/// GameObject.Find returns null for a missing path, so a missing label fails here with an
	/// exception, not an assertion.
	/// </summary>
	static string Text(string path) { return ((Label)GameObject.Find(path).GetComponent(typeof(Label))).Text; }

	/// <summary>Taps the button and the dialog's Yes: the request of api that follows.</summary>
	static string Confirm(string button, string api)
	{
		// Only requests logged after this count are searched, so earlier calls of the same api do
		// not match.
		int from = Server.Log.Count;
		Tap(button);
		// The confirmation dialog needs a couple of frames before its Yes button can be tapped.
		FrameRunner.RunFrames(2);
		Tap(Dialog + "buttonYes/prefab(Clone)");
		FrameRunner.RunFrames(30);
		// Single fails on zero or on two such requests. The trailing space stops a longer api name
		// that merely starts with api from matching.
		return Server.Log.Skip(from).Single(l => l.StartsWith(api + " "));
	}

	[Fact]
	public void AProposalToAFriendIsSentAndCanBeWithdrawn()
	{
		StartAtTop();
		int from = Server.Log.Count;
		GameStateManager.GotoSceneFromMenuBar(GameScene.Trade, null);
		FrameRunner.RunFrames(30);
		// Only the last four calls are compared, so scene entry may log other requests before
		// them.
		Assert.Equal(new[] { "notify_trade", "get_trade", "get_user_team", "get_trade_status_of_friends" }, Apis(from).Skip(Apis(from).Length - 4));
		Assert.Equal("Kawasaki Rovers", Text(Friend + "labelName"));
		Assert.Equal("Trade Request", Text(Friend + "buttonBluePrefab(Clone)/view"));

		// to the footballers that may be given: the one not in the team is picked (the benched one cannot be)
		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(10);
		// Exactly one panel must hold footballer 100117.
		var reserve = Object.FindObjectsOfType(typeof(TradePlayerListPanel)).Cast<TradePlayerListPanel>().Single(p => p.data.id == 100117);
		((UIButton)reserve.transform.Find("onClickCheckBox").GetComponent(typeof(UIButton))).Tap();
		FrameRunner.Step();
		// Clearing the ticks must leave nothing to decide, so the decide button disappears.
		Steps.TapCalling((TradeScene)Object.FindObjectOfType(typeof(TradeScene)), "onClickCheckReset");	// ticked off again: nothing to decide
		Assert.Equal("", Shown("Trade/playerDeciButton"));
		((UIButton)reserve.transform.Find("onClickCheckBox").GetComponent(typeof(UIButton))).Tap();
		FrameRunner.Step();
		Tap("Trade/playerDeciButton");
		FrameRunner.RunFrames(5);
		Program.Act("Trade/itemList/itemPrefab(Clone)#1/inputField", "Type", new object[] { "2" });	// two drinks with it
		Tap("Trade/OnClickItemDecide");
		FrameRunner.RunFrames(30);
		Assert.Equal("Kawasaki Rovers", Text("Trade/GetLabel"));
		Assert.Equal("Barcode FC", Text("Trade/ReleaseLabel"));
		Assert.Equal(PcFootballerDataManager.Get(17).name, Text("Trade/tradeList1/itemPrefab(Clone)/footballerNameLabel"));

		// The body carries what was picked above: footballer 100117, two of item 121, and friend
		// 1002.
		Assert.Contains("propose_trade {\"user_trade_item_list\":[{\"item_id\":121,\"item_count\":2}],\"to_user_id\":\"1002\",\"user_footballer_id1\":\"100117\"}", Confirm("Trade/confirmOkButton", "propose_trade"));
		Assert.Contains("[Label \"Trade Request Success\"]", Program.Dump());
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(30);
		// the list again, the friend now with the proposal
		Assert.Equal("Trade Request Now Team", Text("Trade/FriendTitleLabel"));
		// Once a proposal is pending, the friend's button changes from request to confirm.
		Assert.Equal("Trade Confirm", Text(Friend + "buttonBluePrefab(Clone)/view"));

		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(30);
		Assert.Equal("Trade Cancel", Text("Trade/confirmOkButton/view"));
		Assert.Contains("[Label \"スポーツドリンク\"]", Shown("Trade/tradeList1/itemPrefab(Clone)#2/itemNameLabel"));
		Assert.Contains("[Label \"Trade Item Send Count 2\"]", Shown("Trade/tradeList1/itemPrefab(Clone)#2/itemSendCountLabel"));
		// Confirming here sends cancel_trade for the pending proposal, trade 1.
		Assert.Contains("cancel_trade {\"trade_id\":\"1\"}", Confirm("Trade/confirmOkButton", "cancel_trade"));
		Assert.Contains("[Label \"Trade Request Cancel\"]", Program.Dump());
	}

	[Fact]
	public void OfTwoProposalsToTheClubOneIsDeclinedAndTheOtherAcceptedWithItsReserve()
	{
		// Logs in as user 1002, who has proposals waiting.
		StartAtTop("seed-user-1002");
		GameStateManager.GotoSceneFromMenuBar(GameScene.Trade, null);
		FrameRunner.RunFrames(30);
		// the first proposal, Osaka Eleven's, declined
		Assert.Equal("Osaka Eleven", Text(Friend + "labelName"));
		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(30);
		Assert.Equal("Trade Reply", Text("Trade/BottomLabel"));
		// Declining goes through the cancel button and also sends cancel_trade, here for trade 2.
		Assert.Contains("cancel_trade {\"trade_id\":\"2\"}", Confirm("Trade/confirmCancelButton", "cancel_trade"));
		Assert.Contains("[Label \"Trade To Stop Popup\"]", Program.Dump());	// the game's message for it
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(30);

		// the next, Barcode FC's, accepted with the club's reserve; a count of an item it has none of is put back to 0
		Assert.Equal("Barcode FC", Text(Friend + "labelName"));
		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(30);
		Tap("Trade/confirmOkButton");
		FrameRunner.RunFrames(10);
		// The tap on the reserve's box takes effect without frames run before the decide button.
		Tap("Trade/playerList/itemPrefab(Clone)/onClickCheckBox");
		Tap("Trade/playerDeciButton");
		FrameRunner.RunFrames(5);
		// The field accepts the typed 3. It is reset only after deciding.
		Assert.Equal("ok type Trade/itemList/itemPrefab(Clone)#1/inputField", Program.Act("Trade/itemList/itemPrefab(Clone)#1/inputField", "Type", new object[] { "3" }));
		Tap("Trade/OnClickItemDecide");
		FrameRunner.RunFrames(30);
		Assert.Contains("Trade/itemList/itemPrefab(Clone)#1/inputField [TradeItemListTextField \"0\"]", Program.Dump());
		// No item list is sent, in line with the count put back to 0.
		Assert.Contains("accept_trade {\"trade_id\":\"3\",\"user_footballer_id1\":\"100217\"}", Confirm("Trade/confirmOkButton", "accept_trade"));
		Assert.Contains("[Label \"Trade Reply Popup\"]", Program.Dump());
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(30);
		// read back: the reply waits for Barcode FC, and may only be withdrawn
		Tap(Friend + "buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(30);
		// TextDataManager.Change turns a text key into the shown message.
		Assert.Equal(TextDataManager.Change("NX_TRADE_CANCEL_MESSAGE"), Text("Trade/BottomLabel"));
		Assert.Equal(PcFootballerDataManager.Get(17).name, Text("Trade/tradeList2/itemPrefab(Clone)/footballerNameLabel"));
	}
}
