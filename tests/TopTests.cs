using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The top screen after login: its notices, shortcuts and web pages, and the status bar above every screen.</summary>
public class TopTests : GameTest
{

	const string Dialog = "DialogManager(Clone)/prefabDialog(Clone)/";
	const string StatusBar = "GameStateManager(Clone)/prefabStatusBar(Clone)/";

	static string Message { get { return Program.Dump().Split('\n').FirstOrDefault(l => l.StartsWith(Dialog + "listMessage")) ?? ""; } }

	[Fact]
	public void AfterLoginTheLoginBonusTheNightCupAndTheCupNewsComeOneAfterAnother()
	{
		// the seed's club whose login brings 10 friend points and two sports drinks, on the black list; a campaign, the
		// night cup and the cup it plays in are on
		StartAtTop("seed-user-1003");
		Assert.Contains("ログインボーナス！フレンドポイントを10pt獲得しました。", Message);
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(10);
		Assert.Contains("ログインボーナス！スポーツドリンクを2個獲得しました。", Message);
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(10);
		Assert.Contains("[Label \"経験値アップキャンペーン開催中\"]", Shown("prefabCampaign(Clone)/labelExpSchedule"));
		Steps.CloseCampaignNotice();
		Assert.Contains("ご利用が制限されています。", Message);
		Tap(Dialog + "buttonOkRed/prefab(Clone)");
		FrameRunner.RunFrames(10);
		Assert.Contains("第1回 ナイトカップが開催中です！", Message);
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(10);
		Assert.Contains("第1回 川崎カップが開催中です！", Message);
		int from = Server.Log.Count;
		Tap(Dialog + "buttonOk/prefab(Clone)");
		FrameRunner.RunFrames(10);

		Assert.Contains("\"notified_cup_schedule_id\":1", Server.Log.Skip(from).First(l => l.StartsWith("save_user ")));
		Assert.Equal("", Message);
	}

	[Fact]
	public void TheNewsTheRankingAndTheLoginBonusPagesOpenOverTheTopScreen()
	{
		StartAtTop();
		var top = (TopScene)UnityEngine.Object.FindObjectOfType(typeof(TopScene));
		foreach (var page in new[] { Tuple.Create("Top/OnClickNews", "top_news"), Tuple.Create("Top/OnClickRanking", "ranking"), Tuple.Create("Top/OnClickConfirm", "login_bonus") })
		{
			Tap(page.Item1);
			FrameRunner.RunFrames(2);
			Assert.True(top.newsView.IsOpen());
			Assert.Equal("http://localhost/webview/" + page.Item2, top.newsView.webView.url);
			Tap("Top/newsView/OnClickBackButton");
			FrameRunner.RunFrames(2);
			Assert.False(top.newsView.IsOpen());
		}
	}

	[Theory]
	[InlineData("Top/buttonGotoCup", "RepresentationGame")]
	[InlineData("Top/OnClickNightCup", "NightRepresentationGame")]
	[InlineData("Top/OnClickTeamInfo", "Stats")]
	[InlineData("Top/OnButtonClickEmblemChange", "Item")]
	[InlineData("Top/buttonSocial", "Friend")]
	public void ATopShortcutLeadsToItsScreen(string button, string scene)
	{
		StartAtTop();
		Tap(button);
		FrameRunner.RunFrames(60);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void TheStatusBarExplainsThePointsAndLeadsToBuyingBfbPoints()
	{
		StartAtTop();
		// the missing legend point comes back in the legend's own time (an hour), not in the match points' half hour
		Assert.InRange(GameStateManager.UserData.Value.seconds_to_recover_legend_point, 3540, 3600);
		foreach (var point in new[] { Tuple.Create("Training", "トレーニングポイント"), Tuple.Create("Match", "試合ポイント"), Tuple.Create("Legend", "レジェンドポイント") })
		{
			Tap(StatusBar + "OnButtonClickDescription" + point.Item1);
			Assert.Contains("[Label \"" + point.Item2 + "は時間で回復します。\"]", Message);
			Tap(Dialog + "buttonOk/prefab(Clone)");
		}
		Tap(StatusBar + "OnButtonClickMoneyAdd");
		FrameRunner.RunFrames(60);
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Shop/m_uiPanelManager/BFBPointPanel"));	// straight to buying BFB points
		Assert.Contains("[Label \"BFBポイント100\"]", Shown("Shop/m_labelName"));
	}

	[Fact]
	public void TrainingPointsRecoverWithTime()
	{
		// the seed's club with 99 of 100 training points, the next one due in 2 seconds
		PlayerPrefs.SetString("UIID", "seed-user-1003");
		StartGame();
		Assert.Contains("[Label \"99/\"]", Shown(StatusBar + "costTrainingValue"));
		DateTime until = DateTime.Now.AddSeconds(5);
		while (GameStateManager.UserData.Value.training_point < 100 && DateTime.Now < until) FrameRunner.RunFrames(5);
		FrameRunner.RunFrames(1);
		Assert.Contains("[Label \"100/\"]", Shown(StatusBar + "costTrainingValue"));
		Assert.Equal(0, GameStateManager.UserData.Value.seconds_to_recover_training_point);
	}
}
