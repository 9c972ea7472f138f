/*
 * Drives the game's present box through the test harness. EnterInbox starts at Top, switches
 * scenes through the menu bar, waits for the InBox scene and gives it ten frames to build its
 * rows. Each step records Server.Log.Count before a tap and reads only the entries logged after
 * it, so each assertion checks the request that tap caused and its JSON arguments. Line picks a
 * box row by the start of its name label, and the tests tap its handler, then the dialogs that
 * follow, in the order the game shows them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The present box (menu bar's InBox): receiving, selling and forwarding what it holds, and its histories.</summary>
public class InboxTests : GameTest
{
	InBoxScene EnterInbox()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.InBox, null);
		Steps.RunUntilScene("InBox");
		FrameRunner.RunFrames(10);
		return (InBoxScene)Object.FindObjectOfType(typeof(InBoxScene));
	}

	/// <summary>The box's line whose name starts with the text.</summary>
	static InBoxListItem Line(string name)
	{
		// First throws when no row matches. Checking activeInHierarchy skips rows that exist but
		// are not shown, so an inactive copy with the same name is never picked.
		return Object.FindObjectsOfType(typeof(InBoxListItem)).Cast<InBoxListItem>().First(i => i.gameObject.activeInHierarchy && i.mName.Text.StartsWith(name));
	}

	[Fact]
	public void AnItemAFootballerAndThePointsAreReceived()
	{
		// The log's length now marks where this step's requests begin. Skip(from) reads only what
		// came after it.
		int from = Server.Log.Count;
		EnterInbox();
		// Last picks the newest box request logged after entering. The first page is 20 rows from
		// offset 0 with filter type 1.
		Assert.StartsWith("get_user_box_items {\"limit\":\"20\",\"offset\":\"0\",\"filter_type\":\"1\"}", Server.Log.Skip(from).Last(l => l.StartsWith("get_user_box_items")));
		Assert.Equal("C_INBOX_LABEL_REASON_7", Line("山田").mDescription.Text);

		from = Server.Log.Count;
		Steps.TapCalling(Line("スポーツドリンク x1"), "onClick_Received");
		Assert.StartsWith("receive_user_box_item {\"id\":1}", Server.Log.Skip(from).First());
		Steps.TapDialog("Inbox Result Received");
		Assert.Equal("get_user_box_items", Apis(from).Last());	// the box again, as the server has it now

		// a footballer the club has: received as a level-up, once asked
		from = Server.Log.Count;
		Steps.TapCalling(Line("吉田"), "onClick_PlayerProcessig");
		Steps.TapDialog("Inbox", "buttonYes");
		Assert.StartsWith("receive_user_box_item_with_levelup {\"id\":2}", Server.Log.Skip(from).First());
		Steps.TapDialog("Gacha");
		FrameRunner.RunFrames(5);

		// the points, all at once
		from = Server.Log.Count;
		Tap("InBox/buttonReceiveMultiInbox");
		// The receive-all request carries the ids as an array, a count, and one numbered field per
		// id. With the single points entry, id 3, that gives count 1 and received_id1 3.
		Assert.StartsWith("receive_multi_user_box_item {\"id\":[3],\"received_count\":1,\"received_id1\":3}", Server.Log.Skip(from).First());
		Steps.TapDialog("Inbox");
	}

	[Fact]
	public void AFootballerIsSoldOrForwardedToAFriendAndTheHistoriesShowWhatCameAndWent()
	{
		EnterInbox();
		int from = Server.Log.Count;
		Steps.TapCalling(Line("山田"), "onClick_Sale");
		Steps.TapDialog("山田", "buttonYes");
		Assert.StartsWith("sell_user_box_item {\"id\":4}", Server.Log.Skip(from).First());
		Steps.TapDialog("Inbox");

		// forwarded: the friends to choose from, then the one chosen
		from = Server.Log.Count;
		Steps.TapCalling(Line("山田"), "onClick_PlayerGift");
		Assert.Contains("get_friendships", Apis(from));
		// Single also asserts that exactly one friend row carries a label with that club name.
		var friend = Object.FindObjectsOfType(typeof(InBoxFriendListItem)).Cast<InBoxFriendListItem>().Single(i => i.GetComponentsInChildren<Label>().Any(l => l.Text == "Kawasaki Rovers"));
		from = Server.Log.Count;
		Steps.TapCalling(friend, "presentButtonFunction");
		Steps.TapDialog("Present", "buttonYes");
		Assert.StartsWith("send_gift_from_user_box {\"to_user_id\":1002,\"id\":4}", Server.Log.Skip(from).First());
		Steps.TapDialog("Present");
		// Thirty frames let the gift flow settle, then the test checks that the game stays in the
		// box scene.
		FrameRunner.RunFrames(30);
		Assert.Equal("InBox", Application.loadedLevelName);

		// what came in, and what went out
		var scene = (InBoxScene)Object.FindObjectOfType(typeof(InBoxScene));
		from = Server.Log.Count;
		Steps.TapCalling(scene, "ClickHistoryTab");
		// Log entries read "request -> response". Splitting on the arrow compares the request part
		// alone and exactly.
		Assert.Equal("get_user_box_histories {\"page\":\"1\"}", Server.Log.Skip(from).First().Split(" -> ")[0]);
		Assert.Contains(Object.FindObjectsOfType(typeof(InBoxHistoryListItem)).Cast<InBoxHistoryListItem>(), i => i.gameObject.activeInHierarchy && i.GetComponentsInChildren<Label>().Any(l => l.Text.StartsWith("エナジーバー")));
		from = Server.Log.Count;
		Steps.TapCalling(scene, "ClickSendHistoryTab");
		// The sent history adds type 2 to the same history call. The received tab sends only the
		// page.
		Assert.Equal("get_user_box_histories {\"page\":\"1\",\"type\":\"2\"}", Server.Log.Skip(from).First().Split(" -> ")[0]);
		// The list is built once and reused by both checks below.
		var sent = Object.FindObjectsOfType(typeof(InBoxSendHistoryListItem)).Cast<InBoxSendHistoryListItem>().Where(i => i.gameObject.activeInHierarchy).ToList();
		Assert.Contains(sent, i => i.GetComponentsInChildren<Label>().Any(l => l.Text == "佐々木") && i.mDescription.Text == "Inbox Send User Kawasaki Rovers");	// named by its receiver
		Assert.Contains(sent, i => i.mDescription.Text == "Inbox Send User Osaka Eleven");
	}
}
