using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The inventory (menu bar's Item): using and selling items, items used on a footballer, uniform and emblem.</summary>
public class ItemTests : GameTest
{
	/// <summary>At Top, then the menu bar's inventory.</summary>
	ItemScene EnterInventory()
	{
		StartAtTop();
		// EnterInventory includes StartAtTop, so the inventory opens from a fresh login.
		Tap("TopMenuListItemItem");
		Steps.RunUntilScene("Item");
		FrameRunner.RunFrames(10);
		return (ItemScene)Object.FindObjectOfType(typeof(ItemScene));
	}

	/// <summary>Where the panel's carousel takes the finger; amid it, the chosen item is drawn.</summary>
	static string Area(ItemTabPanel panel) { return "Item/" + panel.name + "/CoverFlow/m_objArea"; }

	/// <summary>The carousel swiped on to the item, then the item touched where it is drawn, amid the carousel.</summary>
	static void Choose(ItemTabPanel panel, string item)
	{
		// One swipe moves one item on. An item more than five places from the start fails the
		// check below.
		for (int i = 0; i < 5 && panel.mItemName.Text != item; i++) SwipeCarousel(Area(panel));
		Assert.Equal(item, panel.mItemName.Text);
		// The touch lands on the middle of the area, where the chosen item is drawn.
		Assert.StartsWith("ok touch", Program.Gesture("touch", Area(panel)));
		FrameRunner.RunFrames(5);
	}

	[Fact]
	public void AnItemIsUsedAndAnotherSold()
	{
		ItemScene scene = EnterInventory();
		ItemTabPanel items = scene.mItemTabPanelItem;
		Choose(items, "エナジーバー");
		var detail = (ItemTabPanelChildItemDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildItemDetail));
		Assert.Equal("レジェンドポイントを回復する", detail.mItemDesc.Text);
		Assert.False(detail.mButtonCancel.activeInHierarchy);	// a sellable item: OK, Cancel and Sale only
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		Assert.StartsWith("use_item {\"item_id\":122}", Server.Log.Skip(from).First());
		Steps.TapDialog("Item Used Ok エナジーバー");
		// One was used and one is left, so the user started with two.
		Assert.Equal(1, GameStateManager.HaveItemStack(122));
		var result = (ItemTabPanelChildItemResult)Object.FindObjectOfType(typeof(ItemTabPanelChildItemResult));
		Assert.Equal("エナジーバー", result.mItemName.Text);
		Steps.TapCalling(result, "onCLickCancel");

		// the last one, sold
		Choose(items, "エナジーバー");
		Steps.TapCalling(detail, "onCLickSale");
		var confirm = (ItemTabPanelChildItemSaleConfirm)Object.FindObjectOfType(typeof(ItemTabPanelChildItemSaleConfirm));
		// The price is the end of the label's text.
		Assert.EndsWith("50", confirm.mItemPrices[0].Text);
		from = Server.Log.Count;
		Steps.TapCalling(confirm, "onCLickSaleOK");
		Assert.StartsWith("sell_item {\"target_type\":\"item\",\"target_id\":122}", Server.Log.Skip(from).First());
		Steps.TapDialog("Item Sold Ok");
		Assert.Equal(0, GameStateManager.HaveItemStack(122));
		// The sale adds the 50 shown on the confirmation; 5050 means the user had 5000 before.
		Assert.Equal(5050, GameStateManager.UserData.Value.game_point);
		var sold = (ItemTabPanelChildItemSaleResult)Object.FindObjectOfType(typeof(ItemTabPanelChildItemSaleResult));
		Steps.TapCalling(sold, "onCLickSaleExit");
		Assert.Equal("スポーツドリンク", items.mItemName.Text);	// the one before it, and the level-up stone after it
		SwipeCarousel(Area(items));
		Assert.Equal("レベルアップストーン", items.mItemName.Text);
	}

	[Fact]
	public void TheEmblemIsChangedFromTopsEmblemButton()
	{
		StartAtTop();
		// From this button the Item scene opens on its emblem tab, not on items.
		Steps.TapCalling((TopScene)Object.FindObjectOfType(typeof(TopScene)), "OnButtonClickEmblemChange");
		Steps.RunUntilScene("Item");
		var scene = (ItemScene)Object.FindObjectOfType(typeof(ItemScene));
		ItemTabPanel emblems = scene.mItemTabPanelEmblem;
		FrameRunner.RunFrames(10);
		Assert.True(emblems.gameObject.activeInHierarchy);
		Choose(emblems, "エンブレム：スター");
		var detail = (ItemTabPanelChildEmblemDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildEmblemDetail));
		Assert.Equal("スター", detail.mItemName.Text);
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		// The trailing comma keeps 2 from matching 20 or 21.
		Assert.Contains("\"emblem_id\":2,", Server.Log.Skip(from).Single(l => l.StartsWith("save_user ")).Split(" -> ")[0]);
		Assert.Equal(2, GameStateManager.UserData.Value.emblem_id);
		// Saving the emblem leaves the emblem tab open.
		Assert.True(emblems.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AUniformPartIsTriedOnTheAvatarAndWorn()
	{
		ItemScene scene = EnterInventory();
		Tap("Item/mTabButtons/tabAvatar");
		FrameRunner.RunFrames(5);
		Choose(scene.mItemTabPanelAvatar, "アウェイシャツ");	// the shirts: the home shirt worn, the away shirt not
		var detail = (ItemTabPanelChildAvatarDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildAvatarDetail));
		Assert.Equal("アウェイシャツ", detail.mItemName.Text);
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		// 11 is the away shirt's item id.
		Assert.Equal(11, (int)Request(from, "save_user")["field_uniform_items"]["shirt_item_id"]);
		// the game saves a copy of the user without its BFB points and terms agreement: the server keeps its own
		string kept = Server.Log.Skip(from).Single(l => l.StartsWith("save_user ")).Split(" -> ")[1];
		Assert.Contains("\"money_android\":100,", kept);
		Assert.Contains("\"use_agreement\":1,", kept);
	}

	[Fact]
	public void ALevelUpStoneIsUsedOnAChosenFootballer()
	{
		ItemScene scene = EnterInventory();
		Choose(scene.mItemTabPanelItem, "レベルアップストーン");
		Steps.TapCalling((ItemTabPanelChildItemDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildItemDetail)), "onCLickOk");
		var window = (SelectPlayerWindow)Object.FindObjectOfType(typeof(SelectPlayerWindow));
		// "#2" is the second line of the list. Its name is read first so its owned footballer can
		// be found.
		const string second = "prefabSelectWindow(Clone)/playerList/itemPrefab(Clone)#2";
		string name = Program.Find(second + "/labelName").GetComponent<Label>().Text;
		// Single requires the name to belong to one owned footballer only.
		long id = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == name).id;
		Tap(second + "/buttonSelect");
		// Taken after the footballer is picked, so the first line is the level-up sent on
		// confirming.
		int from = Server.Log.Count;
		Steps.TapDialog("Selectplayer Confirm Level Up", "buttonYes");
		Assert.StartsWith("use_item_footballer_level_up {\"user_footballer_id\":" + id + "}", Server.Log.Skip(from).First());
		Steps.TapDialog("Selectplayer Result Level Up " + name);
		// A destroyed Unity object converts to false, so this checks that the window was closed.
		Assert.False(window);
		// The one stone was used, leaving a stack of 0.
		Assert.Equal(0, GameStateManager.HaveItemStack(401));
	}
}
