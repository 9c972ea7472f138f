/*
 * Drives the options screen by tapping named scene objects and checks three kinds of effect:
 * labels on screen, requests in the server's log and values kept in the device's save data. Each
 * test starts from Top through StartAtOptions. Tests that reach the server note the log length
 * before the final tap, so only requests caused by that tap are searched. Dialogs are closed with
 * their button under the shared Dialog path, after which the view that opened them is expected to
 * be gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The options screen, reached in the game from the status bar's button.</summary>
public class OptionTests : GameTest
{

	/// <summary>
	/// Path prefix of the dialog made by DialogManager; a button name and its prefab(Clone) child
	/// are appended to tap that button.
	/// </summary>
	const string Dialog = "DialogManager(Clone)/prefabDialog(Clone)/";

	/// <summary>
	/// Reaches the options scene from Top through the status bar's button, running 30 frames so the
	/// scene load finishes before its name is checked.
	/// </summary>
	void StartAtOptions()
	{
		StartAtTop();
		Tap("GameStateManager(Clone)/prefabStatusBar(Clone)/OnButtonClickChangeDivision");
		FrameRunner.RunFrames(30);
		Assert.Equal("Option", Application.loadedLevelName);
	}

	[Fact]
	public void SoundAndFrameRateChoicesAreKeptOnTheDevice()
	{
		StartAtOptions();
		Tap("Option/OnButtonClickSound");
		Assert.Contains("[LabelButtonWrapper \"BGM: ON\"]", Shown("Option/optionView/buttonBGM"));
		// The BGM button is toggled once and the frame-rate button pressed once: BGM goes from ON
		// to OFF, SE stays ON, and one press gives 30 fps, which is applied at once to
		// Application.targetFrameRate.
		Tap("Option/optionView/buttonBGM/prefab(Clone)");
		Tap("Option/optionView/pFrameButton");
		Assert.Contains("[LabelButtonWrapper \"BGM: OFF\"]", Shown("Option/optionView/buttonBGM"));
		Assert.Contains("[LabelButtonWrapper \"SE: ON\"]", Shown("Option/optionView/buttonSE"));
		Assert.Contains("[Label \"Option 30fps\"]", Shown("Option/optionView/pFrameButton/view"));
		Assert.Equal(30, Application.targetFrameRate);

		Restart();	// the app started again on the same device
		// After Restart the choices are read back from SaveDataManager, which shows they were
		// written to device storage and not only held in memory.
		Assert.False(SaveDataManager.Data.soundBgmEnable);
		Assert.True(SaveDataManager.Data.soundSeEnable);
		Assert.Equal(30, SaveDataManager.Data.frame_rate);
		// Sound.EnableBgm is static and would stay off after this test, so it is set back to true
		// for the tests that follow.
		Sound.EnableBgm = true;
	}

	[Fact]
	public void HelpShowsTheTextOfTheChosenTopicAndTheCreditsTheirs()
	{
		StartAtOptions();
		Tap("Option/OnButtonClickHelp");
		string screen = Program.Dump();
		Assert.Contains("[UIListItem \"あそびかた\"]", Shown("Option/helpView/HelpMenuList/itemPrefab(Clone)"));
		Assert.Contains("[UIListItem \"チームについて\"]", Shown("Option/helpView/HelpMenuList/itemPrefab(Clone)"));
		Assert.Contains("[Label \"クラブを育ててリーグ優勝を目指そう。\"]", screen);

		// #2 picks the second object at that path. Choosing it replaces the first topic's text,
		// and the new text sits in nested list, help-data and text prefab clones, each of which
		// may carry its own #index, as the pattern allows.
		Tap("Option/helpView/HelpMenuList/itemPrefab(Clone)#2");
		screen = Program.Dump();
		Assert.DoesNotContain("[Label \"クラブを育ててリーグ優勝を目指そう。\"]", screen);
		Assert.Contains("[Label \"選手を並べてフォーメーションを決めよう。\"]", screen);
		Assert.Matches(@"Option/helpView/HelpList/itemPrefab\(Clone\)(#\d+)?/helpDataPrefab\(Clone\)(#\d+)?/textPrefab\(Clone\)", screen);

		Tap("Option/helpView/ClickCloseButton");
		Tap("Option/OnButtonClickCredits");
		screen = Program.Dump();
		Assert.Contains("[Label \"Barcode Footballer\"]", screen);
		Assert.Contains("[Label \"DataVer:1\"]", Shown("Option/creditView/labelMasterDataVersion"));
	}

	[Fact]
	public void ASerialCodeOfARunningCampaignIsRedeemed()
	{
		StartAtOptions();
		Tap("Option/objCampaignSerialButton/OnButtonClickSerial");
		Tap("Option/serialView/choiceCampaign");
		Tap("Option/serialView/choiceCampaign/list/itemPrefab(Clone)#3");
		Assert.Contains("[LabelButton \"エナジーバーキャンペーン\"]", Shown("Option/serialView/choiceCampaign"));
		// Text is entered through Program.Act, which calls the input field's Type action with the
		// serial as its single argument.
		Program.Act("Option/serialView/inputField", "Type", new object[] { "ENERGY2024" });
		int from = Server.Log.Count;
		Tap("Option/serialView/OnButtonClickOK");
		FrameRunner.RunFrames(10);

		// The campaign id is sent as the string "3", matching the third list entry, whereas the
		// hometown request below sends its id as a number.
		string serial = Server.Log.Skip(from).First(l => l.StartsWith("activate_serial "));
		Assert.StartsWith("activate_serial {\"campaign_id\":\"3\",\"serial\":\"ENERGY2024\"}", serial);
		Assert.Contains("[Label \"Campaign Success\\nCampaign Success Item Get エナジーバーx2\"]", Program.Dump());
		Tap(Dialog + "buttonOk/prefab(Clone)");
		Assert.Null(GameObject.Find("Option/serialView"));
	}

	[Fact]
	public void AHometownSwitchIsRequested()
	{
		StartAtOptions();
		Tap("Option/switchHometownButton");
		Tap("Option/hometownWindow/areaChoice");
		Tap("Option/hometownWindow/areaChoice/list/itemPrefab(Clone)#2");
		Tap("Option/hometownWindow/townChoice");
		Tap("Option/hometownWindow/townChoice/list/itemPrefab(Clone)#3");
		Assert.Contains("[LabelButton \"横浜\"]", Shown("Option/hometownWindow/townChoice"));
		int from = Server.Log.Count;
		Tap("Option/hometownWindow/OnClickSubmitButton");
		FrameRunner.RunFrames(10);

		// Area item #2 and town item #3 lead to hometown_id 39, so the id sent is the chosen
		// town's id and not its position in the list.
		Assert.StartsWith("request_switch_hometown {\"hometown_id\":39}", Server.Log.Skip(from).First(l => l.StartsWith("request_switch_hometown ")));
		Assert.Contains("Request Switch Hometown Success", Program.Dump());
		Tap(Dialog + "buttonOk/prefab(Clone)");
		Assert.Null(GameObject.Find("Option/hometownWindow"));
	}

	[Fact]
	public void TheClubPhrasesAreChangedAndSaved()
	{
		StartAtOptions();
		Tap("Option/OnButtonClickClubPhraseChange");
		Assert.Contains("[LabelButton \"熱く\"]", Shown("changeCommentPrefab(Clone)/phraseChoice1"));
		Assert.Contains("[LabelButton \"クラブです\"]", Shown("changeCommentPrefab(Clone)/phraseChoice3"));
		Tap("changeCommentPrefab(Clone)/phraseChoice1");
		Tap("changeCommentPrefab(Clone)/phraseList1/itemPrefab(Clone)#2");
		Assert.Contains("[LabelButton \"楽しく\"]", Shown("changeCommentPrefab(Clone)/phraseChoice1"));
		int from = Server.Log.Count;
		Tap("changeCommentPrefab(Clone)/OnClickButtonOK");
		FrameRunner.RunFrames(10);

		string save = Server.Log.Skip(from).First(l => l.StartsWith("save_user "));
		// Only phrase 1 was changed, to its list's second entry with id 2. Ids 16 and 31 are the
		// unchanged second and third phrases, so save_user carries all three, changed or not, and
		// the local user data takes id 2 as well.
		Assert.Contains("\"club_phrases_id1\":2,\"club_phrases_id2\":16,\"club_phrases_id3\":31", save);
		Assert.Equal(2, GameStateManager.UserData.Value.club_phrases_id1);
		Assert.Null(GameObject.Find("changeCommentPrefab(Clone)"));
	}

	[Fact]
	public void ATransferPasswordIsSavedForADeviceChange()
	{
		StartAtOptions();
		Tap("Option/objDeviceChangeButton/OnButtonClickDeviceChange");
		// "short" has five letters, below the length rule, so OK brings up the Password Length
		// dialog; its red OK button closes it and leaves the view open for a second try.
		Program.Act("Option/deviceChangeView/inputField", "Type", new object[] { "short" });
		Tap("Option/deviceChangeView/OnButtonClickOK");
		Assert.Contains("Password Length", Program.Dump());	// 8 to 16 letters
		Tap(Dialog + "buttonOkRed/prefab(Clone)");
		Program.Act("Option/deviceChangeView/inputField", "Type", new object[] { "Barcode2024" });
		int from = Server.Log.Count;
		Tap("Option/deviceChangeView/OnButtonClickOK");
		FrameRunner.RunFrames(10);

		// "Barcode2024" has eleven letters, inside the range. A log line holds the request and,
		// after " -> ", the server's answer, so result_code 0 is checked in the same string.
		Assert.StartsWith("save_user_password {\"password\":\"Barcode2024\"} -> {\"result_code\":0", Server.Log.Skip(from).First(l => l.StartsWith("save_user_password ")));
		Assert.Contains("[Label \"Barcode2024\\nPassword Regist ", Program.Dump());
		Tap(Dialog + "buttonOkRed/prefab(Clone)");
		Assert.Null(GameObject.Find("Option/deviceChangeView"));
	}

	[Fact]
	public void TheSupportAndSurveyPagesOpenWithTheInvitationId()
	{
		StartAtOptions();
		// OpenedUrls lists the URLs the game has opened; clearing it first leaves only the two
		// from these taps, in tap order, each carrying the same invitation_id.
		Application.OpenedUrls.Clear();
		Tap("Option/OnButtonClickSupport");
		Tap("Option/OnButtonClickQuestionnaire");
		Assert.Equal(new[] { "http://localhost/webview/support?invitation_id=INV1001", "http://localhost/webview/survey?invitation_id=INV1001" }, Application.OpenedUrls);
	}
}
