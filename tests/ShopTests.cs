using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop: items for the game's own currencies, and BFB points for real money (billing answers unpaid).</summary>
public class ShopTests : GameTest
{
	const string Dialog = "DialogManager(Clone)/prefabDialog(Clone)/";
	/// <summary>
	/// Throws if the path is not found or has no Label.
	/// </summary>
	static string Text(string path) { return ((Label)GameObject.Find(path).GetComponent(typeof(Label))).Text; }

	[Fact]
	public void AnItemIsBoughtWithBfbPointsAndAddedToTheStack()
	{
		StartAtTop();
		// The stack count is read before buying, so the gain is measured from it.
		int have = GameStateManager.HaveItemStack(121);
		GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, null);
		FrameRunner.RunFrames(30);
		// the BFB item tab comes first, its first item chosen
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal(ItemDataManager.Get(121).name, Text("Shop/m_labelName"));
		Tap("Shop/m_objBuyButton/OnClickBuy");
		FrameRunner.RunFrames(10);
		// A total price of 10 BFB points for one item.
		Assert.Contains("Shop Total Price10", Text("Shop/m_labelConfInfo2"));

		int from = Server.Log.Count;
		Tap("Shop/OnClickBuyOk");
		FrameRunner.RunFrames(30);
		string buy = Server.Log.Skip(from).Single(l => l.StartsWith("purchase_shop_item "));
		// Payment method 1 is BFB points.
		Assert.Contains("{\"shop_item_id\":1,\"count\":1,\"payment_method\":1}", buy);
		Assert.Equal("Shop Text Buy Success", Text("Shop/m_labelResult"));
		Assert.Equal(have + 1, GameStateManager.HaveItemStack(121));
		Assert.Contains("Shop Item Count" + (have + 1), Text("Shop/m_labelResInfo"));
	}

	[Fact]
	public void TwoOfAnItemAreBoughtWithGamePointsFromTheCountListAndTooManyAreRefused()
	{
		StartAtTop();
		int have = GameStateManager.HaveItemStack(122);
		GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, null);
		FrameRunner.RunFrames(30);
		// the carousel's second item, a swipe away, is sold for game points only, as its payment choice shows
		Assert.StartsWith("ok", Program.Gesture("press", "Shop/m_ItemCoverFlowList/m_objArea"));
		// A 60-unit swipe to the left brings the carousel's next item to the front.
		Assert.StartsWith("ok", Program.Gesture("move", "-60 0"));
		Assert.StartsWith("ok", Program.Gesture("release", ""));
		FrameRunner.RunFrames(30);
		Assert.Equal("エナジーバー", Text("Shop/m_labelName"));
		Assert.Equal(TextDataManager.Change("C_SHOP_TEXT_MONEY"), Text("Shop/m_PayTypeSelect/m_Number"));
		// three cost more game points than the club has
		BuyCount(3);
		Steps.TapDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_MONEY"), "buttonOkRed");
		Tap("Shop/OnClickBuyCancel");
		FrameRunner.RunFrames(10);

		int from = Server.Log.Count;
		BuyCount(2);
		FrameRunner.RunFrames(20);
		// Payment method 2 is game points.
		Assert.Contains("{\"shop_item_id\":3,\"count\":2,\"payment_method\":2}", Server.Log.Skip(from).Single(l => l.StartsWith("purchase_shop_item ")));
		Assert.Equal(have + 2, GameStateManager.HaveItemStack(122));
	}
	/// <summary>The count chosen from the count list (its N-th entry), then bought after the confirmation.</summary>
	static void BuyCount(int n)
	{
		// The count list opens on a touch gesture, not a tap.
		Assert.StartsWith("ok", Program.Gesture("touch", "Shop/m_NumSelect/background/button/m_objButton"));
		FrameRunner.RunFrames(2);
		// Entry N of the list is a count of N, as the confirmation text checks.
		Tap("Shop/m_NumSelect/m_List/m_ListItemPrefab(Clone)#" + n);
		Tap("Shop/m_objBuyButton/OnClickBuy");
		FrameRunner.RunFrames(10);
		Assert.Contains("Shop Buy Count" + n, Text("Shop/m_labelConfInfo2"));
		Tap("Shop/OnClickBuyOk");
		FrameRunner.RunFrames(10);
	}

	[Fact]
	public void BuyingBfbPointsFromTheStatusBarFailsAsBillingIsUnpaid()
	{
		StartAtTop();
		int from = Server.Log.Count;
		Tap("GameStateManager(Clone)/prefabStatusBar(Clone)/OnButtonClickMoneyAdd");
		FrameRunner.RunFrames(30);
		// straight to the BFB point products
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Contains("[UIPanel]", Program.Dump().Split('\n').Single(l => l.StartsWith("Shop/m_uiPanelManager/BFBPointPanel")));
		Assert.Equal(IapShopItemDataManager.MakeList(IapShopItemData.Target.Android)[0].name, Text("Shop/m_labelName"));
		Tap("Shop/m_objBuyButton/OnClickBuy");
		FrameRunner.RunFrames(10);
		Tap("Shop/OnClickBuyOk");
		FrameRunner.RunFrames(30);

		// a payload from the server, then Google Play's answer: not paid; nothing is sent to be credited
		Assert.Contains("create_payload", Apis(from));
		Assert.DoesNotContain("purchase_money_android", Apis(from));
		Assert.Equal("Shop Text Buy Failure", Text("Shop/m_labelResult"));
		// The refused payment leaves the club's BFB points at 100.
		Assert.Equal(100, GameStateManager.UserData.Value.Money);
		Assert.Null(SaveDataManager.Data.shop_signature);
	}

	[Fact]
	public void AReceiptLeftByAnUnfinishedPurchaseIsSentAgainAtLoginAndGivenUpWhenRefused()
	{
		// A receipt left in the save data before login stands for a purchase the server never
		// credited.
		SaveDataManager.Data.shop_signature = "sig";
		SaveDataManager.Data.shop_order_id = "GPA.0001";
		SaveDataManager.Data.shop_product_id = "point_350_1";
		SaveDataManager.Save();
		// The server refuses the resent receipt; the code is reset in finally.
		Server.ForceResultCode("purchase_money_android", 1);
		try
		{
			int from = Server.Log.Count;
			// Logs in as a seeded user.
			PlayerPrefs.SetString("UIID", "seed-user-1001");
			StartGame();
			// the game sends the receipt again before going on; the server refuses it
			string resend = Server.Log.Skip(from).Single(l => l.StartsWith("purchase_money_android "));
			Assert.Contains("\"signature\":\"sig\",\"package_name\":null,\"order_id\":\"GPA.0001\",\"product_id\":\"point_350_1\"", resend);
			Assert.Equal("Login", Application.loadedLevelName);
			Tap(Dialog + "buttonOk/prefab(Clone)");
			Assert.Contains("[Label \"購入の処理が終わっていません。再送信しますか？\"]", Program.Dump());
			// not again: asked once more, then given up; the game goes on to Top
			Tap(Dialog + "buttonNo/prefab(Clone)");
			FrameRunner.RunFrames(2);
			Assert.Contains("[Label \"購入の処理を再送信できません", Program.Dump());
			Tap(Dialog + "buttonYes/prefab(Clone)");
			FrameRunner.RunFrames(60);
			Assert.Equal("Top", Application.loadedLevelName);
			// Giving up clears the stored receipt.
			Assert.Null(SaveDataManager.Data.shop_signature);
			Assert.Equal(100, GameStateManager.UserData.Value.Money);
			// Answering "no" does not resend: the receipt goes out exactly once.
			Assert.Single(Apis(from), a => a == "purchase_money_android");
		}
		finally { Server.ForceResultCode("purchase_money_android", 0); }
	}
}
