/*
 * Drives the gacha screens from the menu bar and checks labels, the APIs logged after a marked
 * point, and request fields. EnterGacha logs in, taps the menu bar's gacha item, waits for the
 * scene and returns its script. Text reads a Label's text by scene path. The tests cover a free
 * friend gacha and its refused follow-up, an eleven draw shown one player at a time, both history
 * lists, and the item gacha slot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gacha screens (player gacha, candidates, history, item gacha), reached from the menu bar.</summary>
public class GachaTests : GameTest
{
	/// <summary>At Top, then the menu bar's gacha entry.</summary>
	GachaScene EnterGacha()
	{
		StartAtTop();
		Tap("TopMenuListItemGacha");
		Steps.RunUntilScene("Gacha");
		FrameRunner.RunFrames(10);
		return (GachaScene)Object.FindObjectOfType(typeof(GachaScene));
	}

	/// <summary>
	/// A missing object or Label throws here instead of returning a value.
	/// </summary>
	static string Text(string path) { return ((Label)GameObject.Find(path).GetComponent(typeof(Label))).Text; }
	const string DialogOk = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";

	[Fact]
	public void AFirstFriendGachaIsFreeAndTheDrawnPlayerIsShown()
	{
		int from = Server.Log.Count;
		EnterGacha();
		// Compares only the last two calls, in order, so the calls made at login are ignored.
		Assert.Equal(new[] { "get_campaign_gacha_play_histories", "get_gacha_play_histories" }, Apis(from).Skip(Apis(from).Length - 2));
		// the friend gacha's banner says the first draw is free
		Assert.Equal("Gacha 1time Free", Text("Gacha/mCategoryItems[0]/Description"));

		// its candidates: the arrows go through the group's players
		Tap("Gacha/mCategoryItems[0]/mBanner_S(Clone)");
		FrameRunner.RunFrames(5);
		string first = Text("Gacha/mPlayerNames[0]");
		Tap("Gacha/onCLick_ArrowRight");
		// The right arrow changes the candidate shown, and the left arrow brings the same one
		// back.
		Assert.NotEqual(first, Text("Gacha/mPlayerNames[0]"));
		Tap("Gacha/onCLick_ArrowLeft");
		Assert.Equal(first, Text("Gacha/mPlayerNames[0]"));

		from = Server.Log.Count;
		Tap("Gacha/Button_Start");
		Assert.Contains("Gacha Start Friend Point Free", Program.Dump());
		Tap(DialogOk);
		FrameRunner.RunFrames(30);
		// Single requires exactly one play_gacha call for the draw.
		string play = Server.Log.Skip(from).Single(l => l.StartsWith("play_gacha "));
		// A free draw is sent with cost 0 and without the player's own ticket.
		Assert.Contains("\"gacha_group_id\":1,\"is_my_ticket\":0,\"cost\":0", play);
		// the drawn player's show, then the result
		string drawn = PcFootballerDataManager.Get(16).name;
		// The show names the footballer with id 16 in the master data.
		Assert.Equal(drawn, Text("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/labelName"));
		// Skip ends the show, and a touch on the screen moves on to the result panel.
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/skipButton");
		FrameRunner.RunFrames(5);
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/screenButton");
		FrameRunner.RunFrames(30);
		Assert.Equal(drawn, Text("Gacha/mPlayerNames[1]"));
		Assert.Contains("[Label \"Gacha Level Up\"]", Program.Dump());
		// its parameters, each its own: kick, heading, speed, toughness, stamina, finish, assist, control, defense, strategy
		Assert.Equal(new[] { "36", "37", "38", "39", "45", "40", "41", "42", "43", "44" }, Object.FindObjectOfType<GachaResultPanel>().mPlayerParams.Take(10).Select(l => l.Text));

		// the day's free draw is spent: the next costs 100 friend points, and the club has 30
		Tap(DialogOk);
		// Asking for another draw is refused, because 30 friend points fall short of the 100
		// needed.
		Tap("Gacha/onClick_GachaRestart");
		Assert.Contains("[Label \"Gacha Less Friend Point\"]", Program.Dump());
	}

	[Fact]
	public void AnElevenGachaDrawsElevenAndShowsThemOneAfterTheOther()
	{
		EnterGacha();
		Tap("Gacha/mCategoryItems[5]/mBanner(Clone)");
		FrameRunner.RunFrames(5);
		int from = Server.Log.Count;
		Tap("Gacha/Button_Start");
		FrameRunner.RunFrames(30);
		string play = Server.Log.Skip(from).Single(l => l.StartsWith("play_gacha_eleven "));
		Assert.Contains("\"gacha_group_id\":4", play);
		// The list drops from 10 to 9 as the next player is shown, so it holds the players not yet
		// shown.
		Assert.Equal(10, GachaScene.ElevenResultDataList.Count);
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/skipButton");
		FrameRunner.RunFrames(5);
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/screenButton");
		FrameRunner.RunFrames(30);
		Assert.Equal("Gacha Next Check", ((LabelButton)GameObject.Find("Gacha/nextButtonGacha").GetComponent(typeof(LabelButton))).Text);
		// the next of the eleven
		Tap("Gacha/onClick_GachaRestart");
		FrameRunner.RunFrames(5);
		Assert.Equal(9, GachaScene.ElevenResultDataList.Count);
		Assert.Equal(PcFootballerDataManager.Get(15).name, Text("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/labelName"));	// the answer's second
		// Only one play_gacha call is made, so the later players come from the same answer.
		Assert.Empty(Apis(from).Where(a => a.StartsWith("play_gacha")).Skip(1));

		// a second draw costs the gacha's price, 50 BFB points
		Tap("Gacha/onClick_Finish");
		FrameRunner.RunFrames(30);
		Tap("Gacha/mCategoryItems[5]/mBanner(Clone)");
		FrameRunner.RunFrames(5);
		from = Server.Log.Count;
		Tap("Gacha/Button_Start");
		FrameRunner.RunFrames(30);
		// The cost comes from the parsed JSON request of the single play_gacha_eleven call.
		Assert.Equal(50, (int)Request(from, "play_gacha_eleven")["cost"]);
	}

	[Fact]
	public void TheHistoryListsThePlayersAndItemsDrawn()
	{
		EnterGacha();

		int from = Server.Log.Count;
		Tap("Gacha/buttonHistory");
		FrameRunner.RunFrames(10);
		// Opening the history makes exactly one call.
		Assert.Equal(new[] { "get_gacha_footballer_histories" }, Apis(from));
		const string player = "Gacha/historyList/itemPrefab(Clone)/";
		Assert.Equal(PcFootballerDataManager.Get(14).name, Text(player + "nameLabel"));
		Assert.Equal("2024-03-30", Text(player + "lebelLabel"));
		Assert.Equal("300 Gacha History Price Bfb Point", Text(player + "priceLabel"));
		// The page label shows 1.
		Assert.Equal("1", Text("Gacha/labelpage4"));

		from = Server.Log.Count;
		Tap("Gacha/historySwitch");
		FrameRunner.RunFrames(10);
		Assert.Equal(new[] { "get_item_gacha_history" }, Apis(from));
		// Switching to items removes the player rows.
		Assert.Null(GameObject.Find(player + "nameLabel"));
		// An item row shows the item's name and its count.
		Assert.Equal(ItemDataManager.Get(121).name + " x 1", Text("Gacha/historyList/itemPrefab(Clone)/m_ItemNameLabel"));
	}

	[Fact]
	public void TheItemGachaSlotGivesTheItemTheServerDrewForATicket()
	{
		EnterGacha();
		Assert.Equal("ゴールドチケット1枚で1回引けます", Text("Gacha/mCategoryItems[3]/Description"));
		Tap("Gacha/mCategoryItems[3]/mBanner_S(Clone)");
		FrameRunner.RunFrames(10);
		// This banner leads to a scene of its own, not to a panel of the Gacha scene.
		Assert.Equal("ItemGachaControl", Application.loadedLevelName);

		int from = Server.Log.Count;
		Tap("ItemGachaControl/m_ItemGachaLever/m_LeverButton");
		// These frames let the lever's animation and the server's answer finish.
		FrameRunner.RunFrames(120);
		Assert.Contains("\"item_gacha_id\":1", Server.Log.Skip(from).Single(l => l.StartsWith("play_item_gacha ")));
		Assert.Contains("[Label \"Item Gacha Get Single Item " + ItemDataManager.Get(121).name + " 1\"]", Program.Dump());
		Assert.Equal(0, GameStateManager.HaveItemStack(204));
		Tap(DialogOk);
		FrameRunner.RunFrames(10);
		// OK on the result returns to the Gacha scene.
		Assert.Equal("Gacha", Application.loadedLevelName);
	}
}
