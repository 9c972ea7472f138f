/*
 * Drives the friend screen through its controls, as a player would, and checks both what it shows
 * and the server log. Each test enters through EnterFriends, records the log's length in from
 * before an action, and then reads only the lines logged after it, either raw or through Apis.
 * Each line holds an API name, its JSON request and, after " -> ", the answer. Panel picks a row
 * of a list by club name, and when a club has two rows, by a button text as well. TapButton taps a
 * row's button by its text and lets the frames run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The friend screen (menu bar's Friends, Top's social button): lists, search, requests, profiles, greetings,
/// invitations.</summary>
public class FriendTests : GameTest
{
	/// <summary>At Top, then into the Friend scene. The friend tutorial's first dialog (shown until the server has the
	/// help flag) is answered.</summary>
	FriendScene EnterFriends(bool fromTop = false)
	{
		// Logs in the default seed user and closes the login notices, so the menu bar and Top's
		// buttons can be used.
		StartAtTop();
		if (fromTop) Tap("Top/buttonSocial");
		else GameStateManager.GotoSceneFromMenuBar(GameScene.Friends, null);
		// Steps up to 300 frames and fails the test if the Friend scene never loads.
		Steps.RunUntilScene("Friend");
		var scene = (FriendScene)Object.FindObjectOfType(typeof(FriendScene));
		// These frames let the scene's opening requests be answered and any tutorial dialog become
		// active before it is looked for.
		FrameRunner.RunFrames(10);
		// The dialog is optional, since it is absent once the server has the help flag; TapDialog
		// alone would fail when no dialog is open, so the dialog is found first.
		if (Steps.FindDialog("Friend Tutorial Search Friend") != null)
		{
			Steps.TapDialog("Friend Tutorial Search Friend");
			FrameRunner.RunFrames(5);
		}
		return scene;
	}

	/// <summary>
	/// First throws when no row matches, which fails the test. A club can have two rows, a friend
	/// row and a request row, so the button text picks among them: with "Friend Invited Accept",
	/// only a row that carries that button qualifies.
	/// </summary>
	static FD_FriendPanel Panel(ScrollList list, string club, string button = null)
	{
		return list.GetComponentsInChildren<FD_FriendPanel>().First(p => p.labelName.Text == club
			&& (button == null || p.GetComponentsInChildren<LabelButton>().Any(b => b.Text == button)));
	}
	/// <summary>
	/// Fails when the item has no LabelButton with that text; the five frames let the tap's handler
	/// send its request.
	/// </summary>
	static void TapButton(Component item, string text)
	{
		item.GetComponentsInChildren<LabelButton>().First(b => b.Text == text).Tap();
		FrameRunner.RunFrames(5);
	}

	[Fact]
	public void TheListShowsFriendsAndRequestsAndAFriendsProfileLetsTheFriendshipEnd()
	{
		// Marks the log, so Apis(from) sees only the calls made while the scene was entered.
		int from = Server.Log.Count;
		FriendScene scene = EnterFriends();
		Assert.Contains("get_friendships", Apis(from));
		Assert.Contains("get_activity", Apis(from));
		// Taps whichever control invokes this method of the scene script, so no hierarchy path is
		// needed.
		Steps.TapCalling(scene, "ClickFriendTab");
		FD_FriendPanel friend = Panel(scene.friendList, "Kawasaki Rovers");
		Assert.Equal("Lv.6", friend.labelLevel.Text);
		Assert.Contains(friend.GetComponentsInChildren<LabelButton>(), b => b.Text == "Friend Greeting");
		FD_FriendPanel request = Panel(scene.friendList, "Sendai Stars");
		// A request to us shows exactly these two buttons, in this order, and no greeting button.
		Assert.Equal(new[] { "Friend Invited Accept", "Friend Invited Cancel" }, request.GetComponentsInChildren<LabelButton>().Select(b => b.Text));
		Assert.Equal("30pt", scene.labelFriendPoint.Text);

		// the friend's profile, from the list (the second entry: the first is the request)
		Tap("Friend/friendList/itemPrefab(Clone)#2");
		FrameRunner.RunFrames(5);
		var profile = (FD_UserDetailedInfoView)Object.FindObjectOfType(typeof(FD_UserDetailedInfoView));
		Assert.Equal("Kawasaki Rovers", profile.nameView.Text);
		// For an existing friend, the profile offers removal and no friend application.
		Assert.True(profile.buttonFriendRemove.activeSelf);
		Assert.False(profile.buttonFriendApply.activeSelf);

		// ending the friendship: asked, then sent
		from = Server.Log.Count;
		// The first tap only asks for confirmation; nothing is sent until the dialog's buttonYes
		// is pressed.
		Steps.TapCalling(profile, "OnClickFriendCancelButton");
		Steps.TapDialog("Kawasaki Rovers", "buttonYes");
		// First() requires cancel_friendships to be the very first call after the mark.
		Assert.Contains("cancel_friendships {\"user_id\":1002}", Server.Log.Skip(from).First());
		// A second dialog, naming the club again, reports the result and is closed with buttonOk.
		Steps.TapDialog("Kawasaki Rovers");
		FrameRunner.RunFrames(10);
		// Passes whether the profile was destroyed (a destroyed object tests false) or only
		// hidden.
		Assert.False(profile && profile.gameObject.activeInHierarchy);
		// Ending the friendship makes the list be fetched again.
		Assert.Contains("get_friendships", Apis(from));
	}

	[Fact]
	public void AFootballerIsSentToAFriendAsAPresentFromTheirProfile()
	{
		FriendScene scene = EnterFriends();
		Steps.TapCalling(scene, "ClickFriendTab");
		Tap("Friend/friendList/itemPrefab(Clone)#2");
		FrameRunner.RunFrames(5);
		int from = Server.Log.Count;
		// The present screen opens with a get_gifts request as its first call.
		Steps.TapCalling((FD_UserDetailedInfoView)Object.FindObjectOfType(typeof(FD_UserDetailedInfoView)), "OnClickPresentButton");
		Assert.StartsWith("get_gifts", Server.Log.Skip(from).First());
		var present = (PresentScene)Object.FindObjectOfType(typeof(PresentScene));
		// the send button that the present screen attaches to the chosen footballer's page
		var send = (PresentTabPanelChildCommon)present.mItemTabPanelPlayer.mItemTabPanelChildActivator;
		// The row is found by a label reading 中島. Its info button chooses that footballer, which
		// gives the send button its target.
		PresentPlayerListPanel row = present.mItemTabPanelPlayer.GetComponentsInChildren<PresentPlayerListPanel>()
			.First(p => p.GetComponentsInChildren<Label>().Any(l => l.Text == "中島"));
		Steps.TapCalling(row, "OnClickInfoButton");
		from = Server.Log.Count;
		Steps.TapCalling(send, "onCLickOk");
		Steps.TapDialog("Present", "buttonYes");
		// Drops the answer and keeps only the request part of the line.
		string sent = Server.Log.Skip(from).First().Split(" -> ")[0];
		Assert.StartsWith("send_gift {\"to_user_id\":1002,\"target_type\":\"pc_footballer\",\"target_id\":", sent);
		// The target id is the text after the last colon, without its closing brace:
		// "target_id":N} gives "N}" and then N. That id must name 中島 in the master data.
		Assert.Equal("中島", PcFootballerDataManager.Get(int.Parse(sent.Split(':').Last().TrimEnd('}'))).name);
		Steps.TapDialog("Item Present Done 中島 Kawasaki Rovers");
		// After the done dialog, the footballer tab stays open for another present.
		Assert.True(present.mItemTabPanelPlayer.gameObject.activeInHierarchy);

		// an emblem, from its tab
		const string Emblems = "Friend/panelManager/mPresentPrefab(Clone)/mItemTabPanelEmblem";
		Tap("Friend/panelManager/mPresentPrefab(Clone)/mTabButtons/tabEmblem");
		// Chooses the emblem, which opens the detail with its attach button.
		Tap(Emblems + "/mSelectButton");
		from = Server.Log.Count;
		// For an emblem, the attach button sends the gift with no confirmation dialog.
		Tap(Emblems + "/mItemTabPanelChildActivator/mItemTabPanelChildDetail/mAttachButton/buttonOk");
		// The whole request is compared as a string, so both key order and values must match
		// exactly.
		Assert.Equal("{\"to_user_id\":1002,\"target_type\":\"item\",\"target_id\":302}", Request(from, "send_gift").ToJsonString());
		FrameRunner.RunFrames(10);
		Steps.TapDialog("Item Present Done エンブレム：スター Kawasaki Rovers");

		// an item, the second of its tab: its carousel swiped on, the item amid it touched
		const string Items = "Friend/panelManager/mPresentPrefab(Clone)/mItemTabPanelItem";
		Tap("Friend/panelManager/mPresentPrefab(Clone)/mTabButtons/tabItem");
		// Moves the carousel on by one item; the touch then chooses the item at its centre, id
		// 122.
		SwipeCarousel(Items + "/CoverFlow/m_objArea");
		Assert.StartsWith("ok touch", Program.Gesture("touch", Items + "/CoverFlow/m_objArea"));
		from = Server.Log.Count;
		Tap(Items + "/mItemTabPanelChildActivator/mItemTabPanelChildDetail/mAttachButton/buttonOk");
		Assert.Equal("{\"to_user_id\":1002,\"target_type\":\"item\",\"target_id\":122}", Request(from, "send_gift").ToJsonString());
	}

	[Fact]
	public void AClubFoundByNameIsAskedToBeAFriendAndTheRequestWithdrawn()
	{
		FriendScene scene = EnterFriends();
		Steps.TapCalling(scene, "ClickSearchTab");
		// Opens the name search window whose input field is typed into below.
		Steps.TapCalling(scene, "ClickSearchButtonName");
		int from = Server.Log.Count;
		// Act reports "ok" only when it finds the field and types into it.
		Assert.StartsWith("ok", Program.Act("searchViewPrefab(Clone)/InputSearchField", "Type", new object[] { "Osaka" }));
		Steps.TapCalling((FD_UserSearchView)Object.FindObjectOfType(typeof(FD_UserSearchView)), "ClickSearchButton_OK");
		FrameRunner.RunFrames(5);
		// A name search is sent as get_friend_candidates with type "3", with both values as
		// strings.
		Assert.Contains("get_friend_candidates {\"type\":\"3\",\"value\":\"Osaka\"}", Server.Log.Skip(from).First());
		// Single fails unless exactly one club is found.
		var found = scene.searchList.GetComponentsInChildren<FD_SearchPanel>().Single();
		Assert.Equal("Osaka Eleven", found.labelName.Text);

		// the request, from the found club's button
		from = Server.Log.Count;
		found.buttonInviting.Tap();
		FrameRunner.RunFrames(5);
		Assert.StartsWith("propose_friendships {\"user_id\":1003}", Server.Log.Skip(from).First());
		Steps.TapDialog("Osaka Eleven");
		FrameRunner.RunFrames(5);
		// Once the request has been sent, the club leaves the search results.
		Assert.Empty(scene.searchList.GetComponentsInChildren<FD_SearchPanel>());

		// the friend list has it as a request of ours, which is withdrawn
		Steps.TapCalling(scene, "ClickFriendTab");
		from = Server.Log.Count;
		// A request of ours shows "Friend Inviting Cancel" on the club's row.
		TapButton(Panel(scene.friendList, "Osaka Eleven"), "Friend Inviting Cancel");
		Assert.StartsWith("withdraw_friendship_proposals {\"user_id\":1003}", Server.Log.Skip(from).First());
		Steps.TapDialog("Osaka Eleven");

		// a search by a club's invitation id
		Steps.TapCalling(scene, "ClickSearchTab");
		Steps.TapCalling(scene, "ClickSearchButtonInvaitation");
		from = Server.Log.Count;
		Assert.StartsWith("ok", Program.Act("inputInviteIDWindowPrefab(Clone)/inputField", "Type", new object[] { "INV1004" }));
		Steps.TapCalling((FD_SearchInviteInputWindow)Object.FindObjectOfType(typeof(FD_SearchInviteInputWindow)), "OnClickOKButton");
		// A search by invitation id goes through get_friendships with a filter, not through
		// get_friend_candidates.
		Assert.StartsWith("get_friendships {\"filter_type\":\"1\",\"filter_value\":\"INV1004\"}", Server.Log.Skip(from).First());
		Assert.Equal("Sendai Stars", scene.searchList.GetComponentsInChildren<FD_SearchPanel>().Single().labelName.Text);

		// an id no club has: the list empty, the screen kept
		Steps.TapCalling(scene, "ClickSearchButtonInvaitation");
		// The search button opens a fresh window, so its field is typed into again.
		Program.Act("inputInviteIDWindowPrefab(Clone)/inputField", "Type", new object[] { "INV9999" });
		Steps.TapCalling((FD_SearchInviteInputWindow)Object.FindObjectOfType(typeof(FD_SearchInviteInputWindow)), "OnClickOKButton");
		// When nothing is found, a dialog says so and the Friend scene stays loaded.
		Steps.TapDialog("Friend Search Not Found");
		Assert.Empty(scene.searchList.GetComponentsInChildren<FD_SearchPanel>());
		Assert.Equal("Friend", Application.loadedLevelName);
	}

	[Fact]
	public void ARequestToUsIsAcceptedOrDeclinedFromTheList()
	{
		FriendScene scene = EnterFriends();
		Steps.TapCalling(scene, "ClickFriendTab");
		int from = Server.Log.Count;
		// The button text picks the request row for Sendai Stars.
		TapButton(Panel(scene.friendList, "Sendai Stars", "Friend Invited Accept"), "Friend Invited Accept");
		Assert.StartsWith("accept_friendship_proposals {\"user_id\":1004}", Server.Log.Skip(from).First());
		Steps.TapDialog("Sendai Stars");
		FrameRunner.RunFrames(5);
		// After the accept dialog, the last call is a refetch of the list.
		Assert.Equal("get_friendships", Apis(from).Last());
		// The accepted club now has a friend row with a greeting button.
		Assert.NotNull(Panel(scene.friendList, "Sendai Stars", "Friend Greeting"));

		// (the stand-in server keeps the request too)
		from = Server.Log.Count;
		// The request row is still listed, so it can be declined as well.
		TapButton(Panel(scene.friendList, "Sendai Stars", "Friend Invited Cancel"), "Friend Invited Cancel");
		Assert.StartsWith("decline_friendship_proposals {\"user_id\":1004}", Server.Log.Skip(from).First());
		Steps.TapDialog("Sendai Stars");
		FrameRunner.RunFrames(5);
		Assert.Equal("get_friendships", Apis(from).Last());
	}

	[Fact]
	public void AFriendIsGreetedWithAChosenOrTheQuickWordAndTheHistoryShowsAGreetingFromThem()
	{
		FriendScene scene = EnterFriends();
		Steps.TapCalling(scene, "ClickFriendTab");
		// The second row is Kawasaki Rovers' friend row, since the request comes first; its first
		// blue button opens the greeting view.
		Tap("Friend/friendList/itemPrefab(Clone)#2/buttonBluePrefab(Clone)#1");	// Friend Greeting
		FrameRunner.RunFrames(5);
		var view = (FD_GreetingView)Object.FindObjectOfType(typeof(FD_GreetingView));
		Tap("greetingViewPrefab(Clone)/greetingChoice");
		// The second entry of the choice list is sent as comment_id 2.
		Tap("greetingViewPrefab(Clone)/greetingChoice/list/itemPrefab(Clone)#2");
		int from = Server.Log.Count;
		Tap("greetingViewPrefab(Clone)/ClickButton_OK");
		Assert.StartsWith("greeting {\"user_id\":1002,\"comment_id\":2}", Server.Log.Skip(from).First());
		Steps.TapDialog("Friend Complete Greeting2 30 30");
		FrameRunner.RunFrames(5);
		// The view is destroyed once the greeting is done.
		Assert.False(view);

		from = Server.Log.Count;
		// The second blue button greets at once, with no view, sending comment_id 1.
		Tap("Friend/friendList/itemPrefab(Clone)#2/buttonBluePrefab(Clone)#2");	// the quick word, よろしく！
		FrameRunner.RunFrames(5);
		Assert.StartsWith("greeting {\"user_id\":1002,\"comment_id\":1}", Server.Log.Skip(from).First());
		Steps.TapDialog("Friend Complete Greeting2");

		// the history: who greeted us, with what; their profile comes from the server
		Steps.TapCalling(scene, "ClickHistoryTab");
		// Single fails unless the history holds exactly one greeting.
		var history = scene.historyList.GetComponentsInChildren<FD_HistoryPanel>().Single();
		Assert.Equal("Kawasaki Rovers", history.labelName.Text);
		Assert.Equal("がんばろう！", history.labelMessage.Text);
		from = Server.Log.Count;
		Tap("Friend/historyList/itemPrefab(Clone)");
		FrameRunner.RunFrames(5);
		// The user id goes to get_user as a string, unlike the numeric ids of the other requests.
		Assert.StartsWith("get_user {\"user_id\":\"1002\"}", Server.Log.Skip(from).First());
		Assert.Equal("Kawasaki Rovers", ((FD_UserDetailedInfoView)Object.FindObjectOfType(typeof(FD_UserDetailedInfoView))).nameView.Text);
	}

	[Fact]
	public void TheSocialButtonShowsTheInvitationRewardsAndAnInvitersIdIsSent()
	{
		FriendScene scene = EnterFriends(fromTop: true);
		// The label shows the logged-in club's own invitation id.
		Assert.Equal("Friend My Invite Id INV1001", scene.labelInviteID.Text);
		Assert.Equal("ゴールドチケット", scene.invitePresents[0].labelName.Text);

		Steps.TapCalling(scene, "OnButtonClickInputInviteID");
		int from = Server.Log.Count;
		Assert.StartsWith("ok", Program.Act("inputInviteIDWindowPrefab(Clone)/inputField", "Type", new object[] { "INV1003" }));
		Steps.TapCalling((FD_InviteInputWindow)Object.FindObjectOfType(typeof(FD_InviteInputWindow)), "OnClickOKButton");
		// Sends the typed id of the inviting club.
		Assert.StartsWith("invite {\"invitation_id\":\"INV1003\"}", Server.Log.Skip(from).First());
		Steps.TapDialog("Option Success Inviting");
		// The input window is closed once the invitation succeeds.
		Assert.False(GameObject.Find("inputInviteIDWindowPrefab(Clone)"));
	}
}
