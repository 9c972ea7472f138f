using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gacha screens (player gacha, candidates, history, item gacha), reached from the menu bar.</summary>
public class GachaTests : GameTest
{
	/// <summary>At Top, then the menu bar's gacha entry, with what the Gacha scene held that no script field names:
	/// the banner prefabs' buttons (calling the scene's script), the three description labels of each category
	/// place, and a row of its own for each footballer parameter label.</summary>
	GachaScene EnterGacha()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Gachapon, null);
		while (Application.loadedLevelName != "Gacha") FrameRunner.Step();
		var scene = (GachaScene)Object.FindObjectOfType(typeof(GachaScene));
		var category = (GachaCategoryPanel)scene.GetComponent(typeof(GachaCategoryPanel));
		foreach (GameObject banner in new[] { category.mBanner, category.mBanner_S })
			banner.AddComponent<UIButton>().scriptWithMethodToInvoke = scene;
		foreach (GameObject item in category.mCategoryItems)
			foreach (string label in new[] { "Description", "Description2", "Description3" })
				new GameObject(label).AddComponent<Label>().transform.parent = item.transform;
		var rows = ((GachaCandidatePanel)scene.GetComponent(typeof(GachaCandidatePanel))).mPlayerParams
			.Concat(((GachaResultPanel)scene.GetComponent(typeof(GachaResultPanel))).mPlayerParams);
		foreach (Label param in rows)
		{
			var row = new GameObject(param.name + "Row");
			row.transform.parent = param.transform.parent;
			param.transform.parent = row.transform;
		}
		FrameRunner.RunFrames(10);
		return scene;
	}

	static string Text(string path) { return ((Label)GameObject.Find(path).GetComponent(typeof(Label))).Text; }
	const string DialogOk = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";

	[Fact]
	public void AFirstFriendGachaIsFreeAndTheDrawnPlayerIsShown()
	{
		int from = Server.Log.Count;
		EnterGacha();
		Assert.Equal(new[] { "get_campaign_gacha_play_histories", "get_gacha_play_histories" }, Apis(from).Skip(Apis(from).Length - 2));
		// the friend gacha's banner says the first draw is free
		Assert.Equal("Gacha 1time Free", Text("Gacha/mCategoryItems[0]/Description"));

		// its candidates: the arrows go through the group's players
		Tap("Gacha/mCategoryItems[0]/mBanner_S(Clone)");
		FrameRunner.RunFrames(5);
		string first = Text("Gacha/mPlayerNames[0]");
		Tap("Gacha/onCLick_ArrowRight");
		Assert.NotEqual(first, Text("Gacha/mPlayerNames[0]"));
		Tap("Gacha/onCLick_ArrowLeft");
		Assert.Equal(first, Text("Gacha/mPlayerNames[0]"));

		from = Server.Log.Count;
		Tap("Gacha/onClick_GachaStart");
		Assert.Contains("Gacha Start Friend Point Free", Program.Dump());
		Tap(DialogOk);
		FrameRunner.RunFrames(30);
		string play = Server.Log.Skip(from).Single(l => l.StartsWith("play_gacha "));
		Assert.Contains("\"gacha_group_id\":1,\"is_my_ticket\":0,\"cost\":0", play);
		// the drawn player's show, then the result
		string drawn = PcFootballerDataManager.Get(16).name;
		Assert.Equal(drawn, Text("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/labelName"));
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/skipButton");
		FrameRunner.RunFrames(5);
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/screenButton");
		FrameRunner.RunFrames(30);
		Assert.Equal(drawn, Text("Gacha/mPlayerNames[1]"));
		Assert.Contains("[Label \"Gacha Level Up\"]", Program.Dump());
	}

	[Fact]
	public void AnElevenGachaDrawsElevenAndShowsThemOneAfterTheOther()
	{
		EnterGacha();
		Tap("Gacha/mCategoryItems[5]/mBanner(Clone)");
		FrameRunner.RunFrames(5);
		int from = Server.Log.Count;
		Tap("Gacha/onClick_GachaStart");
		FrameRunner.RunFrames(30);
		string play = Server.Log.Skip(from).Single(l => l.StartsWith("play_gacha_eleven "));
		Assert.Contains("\"gacha_group_id\":4", play);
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
		Assert.NotNull(GameObject.Find("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)"));
		Assert.Empty(Apis(from).Where(a => a.StartsWith("play_gacha")).Skip(1));
	}

	[Fact]
	public void TheHistoryListsThePlayersAndItemsDrawn()
	{
		GachaScene scene = EnterGacha();
		// the history list of the scene had a generator for each kind of history, and the switch between them
		var history = (GachaListScene.GachaHistoryPanel)scene.GetComponent(typeof(GachaListScene.GachaHistoryPanel));
		history.historyList.gameObject.AddComponent<GachaListScene.PlayerItem.GachaPlayerListGenerator>().itemPrefab = (GameObject)Resources.Load("Gacha/GachaPlayerListPanel");
		history.historyList.gameObject.AddComponent<GachaListScene.GachaItem.GachaItemListGenerator>().itemPrefab = (GameObject)Resources.Load("Gacha/GachaItemListPanel");
		var historySwitch = new GameObject("historySwitch").AddComponent<GachaHistorySwitch>();
		historySwitch.m_GachaHistoryPanel = history;
		historySwitch.m_SwitchButtonLabel = new GameObject("label").AddComponent<Label>();
		var switchButton = new GameObject("switchButton").AddComponent<UIButton>();
		switchButton.scriptWithMethodToInvoke = historySwitch;
		switchButton.methodToInvoke = "onClick_HistorySwitch";

		int from = Server.Log.Count;
		Tap("Gacha/buttonHistory");
		FrameRunner.RunFrames(10);
		Assert.Equal(new[] { "get_gacha_footballer_histories" }, Apis(from));
		const string player = "Gacha/historyList/GachaPlayerListPanel(Clone)/";
		Assert.Equal(PcFootballerDataManager.Get(14).name, Text(player + "nameLabel"));
		Assert.Equal("2024-03-30", Text(player + "lebelLabel"));
		Assert.Equal("300 Gacha History Price Bfb Point", Text(player + "priceLabel"));
		Assert.Equal("1", Text("Gacha/labelpage4"));

		from = Server.Log.Count;
		Tap("switchButton");
		FrameRunner.RunFrames(10);
		Assert.Equal(new[] { "get_item_gacha_history" }, Apis(from));
		Assert.Null(GameObject.Find(player + "nameLabel"));
		Assert.Equal(ItemDataManager.Get(121).name + " x 1", Text("Gacha/historyList/GachaItemListPanel(Clone)/m_ItemNameLabel"));
	}

	[Fact]
	public void TheItemGachaSlotGivesTheItemTheServerDrewForATicket()
	{
		EnterGacha();
		Assert.Equal("ゴールドチケット1枚で1回引けます", Text("Gacha/mCategoryItems[3]/Description"));
		Tap("Gacha/mCategoryItems[3]/mBanner_S(Clone)");
		FrameRunner.RunFrames(10);
		Assert.Equal("ItemGachaControl", Application.loadedLevelName);
		// the blue effect's sprite was its own object's in the scene (its growing starts the fade to the result)
		var control = (ItemGachaControl)Object.FindObjectOfType(typeof(ItemGachaControl));
		control.m_BlueEffectObj.m_animationObj = control.m_BlueEffectObj.gameObject.AddComponent<PackedSprite>();

		int from = Server.Log.Count;
		Tap("ItemGachaControl/m_ItemGachaLever/m_LeverButton");
		FrameRunner.RunFrames(120);
		Assert.Contains("\"item_gacha_id\":1", Server.Log.Skip(from).Single(l => l.StartsWith("play_item_gacha ")));
		Assert.Contains("[Label \"Item Gacha Get Single Item " + ItemDataManager.Get(121).name + " 1\"]", Program.Dump());
		Assert.Equal(0, GameStateManager.HaveItemStack(204));
		Tap(DialogOk);
		FrameRunner.RunFrames(10);
		Assert.Equal("Gacha", Application.loadedLevelName);
	}
}
