/*
 * Drives the main menu scene from MainMenuScene.Build through its intro, promo and reminder
 * screens, menu switching, new game, continue, quit, collection page and download indicator. Each
 * test seeds FENVIBEXPlayerPrefs or a save file before building, because the scene reads them at
 * start. It then advances simulated time with Engine.Run and Engine.Frame. Effects are read from
 * widget state and from what the engine stub records: Engine.Heard for sounds,
 * Engine.SceneRequested for scene loads and Engine.QuitRequested for quitting.
 */
using System.Linq;
using AssetBundles;
using FENVIBEX.Common;
using FENVIBEX.MoM;
using UnityEngine;
using Xunit;

public class MainMenuTests : SceneTest
{
	[Fact]
	public void IntroCoversTheScreenStartsTheAmbientLoadsTheSavedLanguageLogoAndShowsTheReminder()
	{
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefLanguage, "de");
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Frame();
		Assert.True(scene.ScreenCover.gameObject.activeSelf);
		Assert.Equal((1290, 730), (scene.ScreenCover.width, scene.ScreenCover.height));
		Assert.Equal(0f, scene.NewGame.GetComponent<UIWidget>().alpha);
		Assert.True(scene.Music.isPlaying && scene.Music.loop);
		Assert.Equal("Ambient_MainMenu", scene.Music.clip.name);

		// Five seconds finish the intro for a first start. The German logo is loaded and the cover
		// has faded out. The reminder shows instead of the promo or logo, and the ambient, crows
		// and slide-in sounds are heard in that order.
		Engine.Run(5f);
		Assert.Equal("Logo_MAD20_DE", scene.LogoMaterial.mainTexture.name);
		Assert.Equal(0f, scene.ScreenCover.alpha);
		Assert.True(scene.Companion.activeSelf);
		Assert.False(scene.NewContent.activeSelf || scene.Logo.activeSelf);
		Assert.Equal(new[] { "Ambient_MainMenu", "TitleScreen_Crows", "UI_UISlideIn" }, Engine.Heard);
	}

	[Fact]
	public void IntroFallsBackToTheEnglishLogoForALanguageWithout()
	{
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefLanguage, "it");
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(1f);
		Assert.Equal("Logo_MAD20_EN", scene.LogoMaterial.mainTexture.name);
	}

	/// <summary>
	/// Version.AppVersion can appear in an attribute only because it is a constant. An older last
	/// version shows the promo, while the current one goes straight to the logo.
	/// </summary>
	[Theory]
	[InlineData("0.9.0", true)]
	[InlineData(Version.AppVersion, false)]
	public void ReturningPlayerSeesThePromoOnlyForANewVersion(string lastKnownVersion, bool promo)
	{
		FENVIBEXPlayerPrefs.SetBool("PREF_KEY_ISFIRSTSTARTUP", false);
		FENVIBEXPlayerPrefs.SetString("PREF_LASTKNOWNVERSION", lastKnownVersion);
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(5f);
		Assert.False(scene.Companion.activeSelf);
		Assert.Equal(promo, scene.NewContent.activeSelf);
		Assert.Equal(!promo, scene.Logo.activeSelf);
	}

	[Fact]
	public void ClosingTheReminderThenThePromoShowsLogoAndButtonsAndRecordsTheStart()
	{
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(5f);
		// The first-startup flag is cleared once the reminder is closed, and the promo follows
		// within 2 s.
		scene.Menu.HideCompanionReminder();
		Engine.Run(2f);
		Assert.False(scene.Companion.activeSelf);
		Assert.True(scene.NewContent.activeSelf);
		Assert.False(FENVIBEXPlayerPrefs.GetBool("PREF_KEY_ISFIRSTSTARTUP", true));

		scene.Menu.HideNewContentPromo();
		// Halfway through, input is still blocked and the last known version is not yet saved.
		// Both change only after the promo has gone.
		Engine.Run(1.5f);
		Assert.True(scene.InputBlocker.activeSelf);
		Assert.Null(FENVIBEXPlayerPrefs.GetString("PREF_LASTKNOWNVERSION", null));
		Engine.Run(1.5f);
		Assert.False(scene.NewContent.activeSelf || scene.InputBlocker.activeSelf);
		Assert.False(scene.Menu.NewContentFX[0].isPlaying);
		Assert.True(scene.Logo.activeSelf);
		Assert.Equal(1f, scene.NewGame.GetComponent<UIWidget>().alpha);
		Assert.True(scene.Menu.CameraIdleAnimation.enabled);
		Assert.Equal(Version.AppVersion, FENVIBEXPlayerPrefs.GetString("PREF_LASTKNOWNVERSION", null));
	}

	[Fact]
	public void MenuSwitchBlocksInputForItsTweensAndIsIgnoredWhileAWarningShows()
	{
		ReturningPlayer();
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(5f);
		// The input blocker covers the tweens for between 0.38 and 0.42 s, after which the sub
		// menu is fully shown and the main menu hidden.
		scene.Menu.ShowSubMenu();
		Assert.True(scene.InputBlocker.activeSelf);
		Engine.Run(0.38f);
		Assert.True(scene.InputBlocker.activeSelf);
		Engine.Run(0.04f);
		Assert.False(scene.InputBlocker.activeSelf);
		Assert.Equal(1f, scene.Menu.MenuSub.GetComponent<UIWidget>().alpha);
		Assert.Equal(0f, scene.Menu.MenuMain.GetComponent<UIWidget>().alpha);

		SaveGame("SCENARIO_MANOR");
		// With a save, New Game opens a warning, and while it shows ShowMainMenu neither blocks
		// input nor starts the tweens.
		scene.Menu.OnButtonNewGameClicked();
		scene.Menu.ShowMainMenu();
		Assert.False(scene.InputBlocker.activeSelf || scene.Menu.MainMenuTweeners[0].enabled);
	}

	[Fact]
	public void NewGameAsksInTheSavedLanguageOnlyWhenASaveExists()
	{
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefLanguage, "fr");
		MainMenuScene scene = MainMenuScene.Build();
		// Without a save, New Game requests the setup scene at once.
		scene.Menu.OnButtonNewGameClicked();
		Assert.Equal(TransitionController.kSceneSetup, Engine.SceneRequested);

		Engine.SceneRequested = null;
		SaveGame("SCENARIO_MANOR");
		scene.Menu.OnButtonNewGameClicked();
		Assert.True(scene.Dialog.IsShowing);
		Assert.Equal("Commencer une nouvelle partie écrasera votre partie sauvegardée. Continuer ?", scene.DialogLabel.text);
		scene.Dialog.OnButtonCancel();
		Assert.False(scene.Dialog.IsShowing);
		Assert.Null(Engine.SceneRequested);
		scene.Menu.OnButtonNewGameClicked();
		scene.Dialog.OnButtonConfirm();
		Assert.Equal(TransitionController.kSceneSetup, Engine.SceneRequested);
	}

	[Fact]
	public void ContinueIsEnabledWithASaveWhileNoBundleLoads()
	{
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(1f);
		Assert.True(scene.NewGame.isEnabled);
		Assert.False(scene.Continue.isEnabled);

		Engine.Reset();
		SaveGame("SCENARIO_MANOR");
		scene = MainMenuScene.Build();
		Engine.Run(1f);
		Assert.True(scene.Continue.isEnabled);
		// A bundle load disables both buttons for one frame, and they are enabled again on the
		// next frame.
		AssetBundleManager.LoadAssetBundle("textures/logomad20/fr");
		Engine.Frame();
		Assert.False(scene.Continue.isEnabled || scene.NewGame.isEnabled);
		Engine.Frame();
		Assert.True(scene.Continue.isEnabled && scene.NewGame.isEnabled);
	}

	/// <summary>
	/// The owned manor save loads the game scene and sets GameData.Scenario. The tower save is not
	/// owned, so no scene loads and the dialog reopens with the not-owned error.
	/// </summary>
	[Theory]
	[InlineData("SCENARIO_MANOR", TransitionController.kSceneGame, "UI_WARNING_SAVED_GAME")]
	[InlineData("SCENARIO_TOWER", null, "IAP_ERROR_NOT_OWNED")]
	public void ContinueOpensAnOwnedSaveAndWarnsAboutOneNotBought(string scenarioKey, string sceneLoaded, string lastWarningKey)
	{
		SaveGame(scenarioKey);
		MainMenuScene scene = MainMenuScene.Build();
		scene.Menu.OnButtonContinueClicked();
		Assert.Equal(Localization.Get("UI_WARNING_SAVED_GAME"), scene.DialogLabel.text);
		scene.Dialog.OnButtonConfirm();
		// The warning closes within 0.4 s, and the next step has happened by 0.6 s.
		Engine.Run(0.4f);
		Assert.False(scene.Dialog.IsShowing);
		Engine.Run(0.2f);
		Assert.Equal(sceneLoaded, Engine.SceneRequested);
		Assert.Equal(sceneLoaded == null, scene.Dialog.IsShowing);
		Assert.Equal(Localization.Get(lastWarningKey), scene.DialogLabel.text);
		Assert.Equal(sceneLoaded == null ? null : scenarioKey, GameData.Scenario?.Name.Key);
	}

	[Fact]
	public void QuitIsRefusedWhileAWarningShows()
	{
		SaveGame("SCENARIO_MANOR");
		MainMenuScene scene = MainMenuScene.Build();
		scene.Menu.OnButtonContinueClicked();
		// Quit does nothing while the continue warning is open and goes through once it is
		// cancelled.
		scene.Menu.QuitApplication();
		Assert.False(Engine.QuitRequested);
		scene.Dialog.OnButtonCancel();
		scene.Menu.QuitApplication();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CollectionShowsOnePageAtATime()
	{
		MenuCollectionManager collection = MainMenuScene.Build().Collection;
		collection.ShowCollectionMenu();
		Assert.True(collection.gameObject.activeSelf && collection.MainMenu.activeSelf);
		Assert.False(collection.Edition1stMenu.activeSelf || collection.Edition2ndMenu.activeSelf);
		collection.ShowMenu(collection.Edition2ndMenu);
		Assert.True(collection.Edition2ndMenu.activeSelf);
		Assert.False(collection.MainMenu.activeSelf || collection.Edition1stMenu.activeSelf);
		collection.Hide();
		Assert.False(collection.gameObject.activeSelf);
		// The three calls above produce three UI_Button1 sounds in all.
		Assert.Equal(3, Engine.Heard.Count(sound => sound == "UI_Button1"));
	}

	[Fact]
	public void DownloadIndicatorShowsWhileBundlesLoadAndSaysDownloadingAfter13Seconds()
	{
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(1f);
		Assert.False(scene.DownloadWidget.enabled);
		// Loading a bundle turns the indicator on with the loading label. After 12.5 s more, the
		// widget is disabled and the label has switched to downloading.
		AssetBundleManager.LoadAssetBundle("textures/logomad20/fr");
		Engine.Frame();
		Assert.True(scene.DownloadWidget.enabled);
		Assert.True(scene.LabelLoading.activeSelf);
		Assert.False(scene.LabelDownloading.activeSelf);
		Engine.Run(12.5f);
		Assert.False(scene.DownloadWidget.enabled || scene.LabelLoading.activeSelf);
		Assert.True(scene.LabelDownloading.activeSelf);
	}
}
