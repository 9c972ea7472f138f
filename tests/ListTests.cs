using UnityEngine;
using Xunit;

public class ListTests : EngineTest
{
	/// <summary>Stands for the screen that registers its method on the list.</summary>
	public class Screen : MonoBehaviour
	{
		public ScrollList list;
		public object selected;
		public void OnChoiceSelect() { selected = list.SelectedItem.Data; }
	}

	[Fact]
	public void AGeneratorMakesOneItemARecordAndHandsTheTappedRecordToTheScreen()
	{
		MasterDataTests.SetupMasters();
		var go = new GameObject("townList");
		var generator = go.AddComponent<CreateClubTownListGenerator>();
		generator.itemPrefab = (GameObject)Resources.Load("CreateClub/ListItem");
		var screen = new GameObject("screen").AddComponent<Screen>();
		screen.list = generator.List;
		generator.List.scriptWithMethodToInvoke = screen;
		generator.List.methodToInvokeOnSelect = "OnChoiceSelect";

		generator.SetArea(1);
		FrameRunner.Step();

		Assert.Equal(1 + HometownDataManager.MakeList(1).Length, generator.List.Count);
		Assert.Equal("横浜", generator.List.GetItem(2).Text);
		((UIListItem)generator.List.GetItem(2)).Tap();
		Assert.Equal(39, screen.selected);
	}
}
