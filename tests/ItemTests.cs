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
		Tap("TopMenuListItemItem");
		Steps.RunUntilScene("Item");
		FrameRunner.RunFrames(10);
		return (ItemScene)Object.FindObjectOfType(typeof(ItemScene));
	}

	/// <summary>The cover flow turned (a swipe) to the item, then its select button tapped.</summary>
	static void Choose(ItemTabPanel panel, string item)
	{
		var flow = panel.GetComponent<CoverFlowList>();
		for (int i = 0; i < flow.Length && panel.mItemName.Text != item; i++)
		{
			flow.SelectIndex = i;
			FrameRunner.Step();
		}
		Assert.Equal(item, panel.mItemName.Text);
		((UIButton)panel.mSelectButton.GetComponent(typeof(UIButton))).Tap();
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
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		Assert.StartsWith("use_item {\"item_id\":122}", Server.Log.Skip(from).First());
		Steps.TapDialog("Item Used Ok エナジーバー");
		Assert.Equal(1, GameStateManager.HaveItemStack(122));
		var result = (ItemTabPanelChildItemResult)Object.FindObjectOfType(typeof(ItemTabPanelChildItemResult));
		Assert.Equal("エナジーバー", result.mItemName.Text);
		Steps.TapCalling(result, "onCLickCancel");

		// the last one, sold
		Choose(items, "エナジーバー");
		Steps.TapCalling(detail, "onCLickSale");
		var confirm = (ItemTabPanelChildItemSaleConfirm)Object.FindObjectOfType(typeof(ItemTabPanelChildItemSaleConfirm));
		Assert.EndsWith("50", confirm.mItemPrices[0].Text);
		from = Server.Log.Count;
		Steps.TapCalling(confirm, "onCLickSaleOK");
		Assert.StartsWith("sell_item {\"target_type\":\"item\",\"target_id\":122}", Server.Log.Skip(from).First());
		Steps.TapDialog("Item Sold Ok");
		Assert.Equal(0, GameStateManager.HaveItemStack(122));
		Assert.Equal(5050, GameStateManager.UserData.Value.game_point);
		var sold = (ItemTabPanelChildItemSaleResult)Object.FindObjectOfType(typeof(ItemTabPanelChildItemSaleResult));
		Steps.TapCalling(sold, "onCLickSaleExit");
		Assert.DoesNotContain("エナジーバー", Enumerable.Range(0, items.GetComponent<CoverFlowList>().Length).Select(i => { items.GetComponent<CoverFlowList>().SelectIndex = i; FrameRunner.Step(); return items.mItemName.Text; }));
	}

	[Fact]
	public void TheEmblemIsChangedFromTopsEmblemButton()
	{
		StartAtTop();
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
		Assert.Contains("\"emblem_id\":2,", Server.Log.Skip(from).Single(l => l.StartsWith("save_user ")).Split(" -> ")[0]);
		Assert.Equal(2, GameStateManager.UserData.Value.emblem_id);
		Assert.True(emblems.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AUniformPartIsTriedOnTheAvatarAndWorn()
	{
		ItemScene scene = EnterInventory();
		Tap("Item/mTabButtons/tabAvatar");
		FrameRunner.RunFrames(5);
		var avatars = (ItemTabPanelAvatar)scene.mItemTabPanelAvatar;
		Steps.TapCalling(avatars, "onSelectedPartTrousers");
		Choose(avatars, "ホームパンツ");
		var detail = (ItemTabPanelChildAvatarDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildAvatarDetail));
		Assert.Equal("ホームパンツ", detail.mItemName.Text);
		FrameRunner.RunFrames(5);
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		Assert.Contains("\"pants_item_id\":2,", Server.Log.Skip(from).Single(l => l.StartsWith("save_user ")).Split(" -> ")[0]);
	}

	[Fact]
	public void ALevelUpStoneIsUsedOnAChosenFootballer()
	{
		ItemScene scene = EnterInventory();
		Choose(scene.mItemTabPanelItem, "レベルアップストーン");
		Steps.TapCalling((ItemTabPanelChildItemDetail)Object.FindObjectOfType(typeof(ItemTabPanelChildItemDetail)), "onCLickOk");
		var window = (SelectPlayerWindow)Object.FindObjectOfType(typeof(SelectPlayerWindow));
		SelectPlayerPanel first = window.playerList.GetComponentsInChildren<SelectPlayerPanel>().First();
		string name = first.labelName.Text;
		long id = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == name).id;
		Steps.TapCalling(first, "ClickSelectButton");
		int from = Server.Log.Count;
		Steps.TapDialog("Selectplayer Confirm Level Up", "buttonYes");
		Assert.StartsWith("use_item_footballer_level_up {\"user_footballer_id\":" + id + "}", Server.Log.Skip(from).First());
		Steps.TapDialog("Selectplayer Result Level Up " + name);
		Assert.False(window);
		Assert.Equal(0, GameStateManager.HaveItemStack(401));
	}
}
