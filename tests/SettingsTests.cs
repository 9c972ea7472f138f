/*
 * Checks what the engine keeps across a restart, namely the chosen server setting and the save
 * data, and that each GameScene value maps to a loadable scene label.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
	[Fact]
	public void ChosenServerIsKeptAcrossARestartUntilReset()
	{
		Settings settings = Settings.Instance;
		settings.ResetConfig();
		// An unknown server name is refused and leaves the locale at default. A known one is
		// accepted and found by LoadConfig after Restart. ResetConfig clears it, so after the next
		// restart LoadConfig returns false and the locale is default again.
		Assert.False(settings.SetConfig("TW", "no such server"));
		Assert.Equal("default", settings.Current.LOCALE);
		Assert.True(settings.SetConfig("TW", "bfb01"));
		Restart();
		Assert.True(settings.LoadConfig());
		Assert.Equal("TW", settings.Current.LOCALE);
		settings.ResetConfig();
		Restart();
		Assert.False(settings.LoadConfig());
		Assert.Equal("default", settings.Current.LOCALE);
	}

	[Fact]
	public void SaveDataSurvivesSaveAndReload()
	{
		SaveDataManager.Data.makeUserData = true;
		SaveDataManager.Data.shop_signature = "signed";
		SaveDataManager.Save();
		Restart();
		Assert.True(SaveDataManager.Data.makeUserData);
		Assert.Equal("signed", SaveDataManager.Data.shop_signature);
	}

	[Fact]
	public void SceneOfAGameSceneIsItsLabel()
	{
		Assert.Equal("Top", GameScene.Top.GetLabel());
		Assert.Equal("Option", GameScene.Config.GetLabel());
		Assert.Null(GameScene.Kind.GetLabel());
		foreach (GameScene scene in System.Enum.GetValues(typeof(GameScene)))
			if (scene != GameScene.Kind) Assert.True(Engine.SceneScript(scene.GetLabel()) != null, scene + " names no scene");
	}
}
