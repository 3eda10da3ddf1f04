/*
 * Checks the options panel opened from the main menu: how it loads and saves settings, when Hide
 * is refused, how text size is applied, and how a language change is confirmed and carried into
 * labels, logo and game messages. Each test sets prefs before MainMenuScene.Build and reads the
 * results back from FENVIBEXPlayerPrefs, widget values and Engine.Heard.
 */
using System.Linq;
using FENVIBEX.Common;
using FENVIBEX.MoM;
using UnityEngine;
using Xunit;

public class OptionsTests : SceneTest
{
	[Fact]
	public void ShowLoadsSettingsWithoutClicksAndHideWaitsForPendingChoices()
	{
		FENVIBEXPlayerPrefs.SetBool(MenuOptions.kPrefNarration, false);
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Frame();
		// Heard is cleared so only the panel's own sounds count: one UI_Button1, and none from
		// loading the saved values into the toggles.
		Engine.Heard.Clear();
		scene.Menu.ShowOptions();
		Assert.False(scene.Menu.gameObject.activeSelf);
		Assert.False(scene.Narration.value);
		Assert.True(scene.SoundFX.value && scene.MusicToggle.value);
		Assert.Equal("English", scene.Language.value);
		Assert.Equal("English", scene.SelectedLanguage.text);
		Assert.Equal(new[] { "Default", "Large" }, scene.Font.items);
		Assert.Equal(new[] { "UI_Button1" }, Engine.Heard);

		// Hide is refused while the font popup is open or the language confirmation shows. Once
		// neither holds, it hides the panel and restores the menu.
		scene.Font.isOpen = true;
		scene.Options.Hide();
		scene.Font.isOpen = false;
		scene.LanguageConfirm.SetActive(true);
		scene.Options.Hide();
		Assert.True(scene.Options.gameObject.activeSelf);
		scene.LanguageConfirm.SetActive(false);
		scene.Options.Hide();
		Assert.False(scene.Options.gameObject.activeSelf);
		Assert.True(scene.Menu.gameObject.activeSelf);
	}

	[Fact]
	public void TogglesAreSavedAtOnceAndSetTheSound()
	{
		FENVIBEXPlayerPrefs.SetBool(MenuOptions.kPrefMusic, false);
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Frame();
		Assert.Equal(0f, scene.Music.volume);

		scene.Menu.ShowOptions();
		Engine.Frame();
		Engine.Heard.Clear();
		// Each toggle change is saved at once and plays UI_SoftButton. The music toggle also sets
		// the music volume to 1 or 0.
		scene.MusicToggle.value = true;
		Assert.Equal(1f, scene.Music.volume);
		Assert.True(FENVIBEXPlayerPrefs.GetBool(MenuOptions.kPrefMusic, false));
		scene.Narration.value = false;
		Assert.False(FENVIBEXPlayerPrefs.GetBool(MenuOptions.kPrefNarration, true));
		Assert.Equal(new[] { "UI_SoftButton", "UI_SoftButton" }, Engine.Heard);

		scene.SoundFX.value = false;
		Assert.False(FENVIBEXPlayerPrefs.GetBool(MenuOptions.kPrefSoundFX, true));
		Engine.Heard.Clear();
		// With sound effects turned off, hiding the panel makes no sound.
		scene.Options.Hide();
		Assert.Empty(Engine.Heard);
	}

	[Fact]
	public void TextSizeIsSavedShownAndAppliedToTheLabelsAndAtStart()
	{
		MainMenuScene scene = MainMenuScene.Build();
		scene.Menu.ShowOptions();
		// Large is stored as the key UI_LARGE_TEXTSIZE and raises the label font size to 25, and
		// the same happens when the pref is read at build time after a reset.
		scene.Font.value = "Large";
		Assert.Equal("UI_LARGE_TEXTSIZE", FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefFont, null));
		Assert.Equal("Large", scene.SelectedFont.text);
		Assert.Equal(25, scene.DialogLabel.fontSize);

		Engine.Reset();
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefFont, "UI_LARGE_TEXTSIZE");
		Assert.Equal(25, MainMenuScene.Build().OptionsTitle.fontSize);
	}

	[Fact]
	public void PicksOfTheSavedLanguageOrOfNoLanguageAreIgnoredAndEnglishAppliesAtOnce()
	{
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefLanguage, "de");
		MainMenuScene scene = MainMenuScene.Build();
		scene.Menu.ShowOptions();
		Engine.Frame();
		Assert.Equal("Optionen", scene.OptionsTitle.text);
		// Neither a change to the already saved language nor an unknown name opens the
		// confirmation, and the list keeps Deutsch.
		scene.Options.OnPopupLanguageChanged();
		scene.Language.value = "Klingon";
		Assert.Equal("Deutsch", scene.Language.value);
		Assert.False(scene.LanguageConfirm.activeSelf);

		// English is applied without confirmation: one frame later the pref is en and the title is
		// in English.
		scene.Language.value = "English";
		Engine.Frame();
		Assert.False(scene.LanguageConfirm.activeSelf);
		Assert.Equal("en", FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefLanguage, null));
		Assert.Equal("Options", scene.OptionsTitle.text);
	}

	[Fact]
	public void AnotherLanguageAsksWithAWarningAndOnConfirmChangesTextLogoAndSizes()
	{
		MainMenuScene scene = MainMenuScene.Build();
		Engine.Run(1f);
		scene.Menu.ShowOptions();
		Engine.Frame();
		Assert.False(scene.LanguageWarning.activeSelf);
		scene.Language.value = "Deutsch";
		Assert.True(scene.LanguageConfirm.activeSelf && scene.LanguageWarning.activeSelf);
		// Cancelling keeps the saved language. Confirming another language applies it within 0.1 s
		// to prefs, labels, font names and logo.
		scene.Options.OnLanguageChangeCanceled();
		Assert.False(scene.LanguageConfirm.activeSelf);
		Assert.Equal("en", FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefLanguage, null));

		scene.Language.value = "Français";
		scene.Options.OnLanguageChangeConfirmed();
		Engine.Run(0.1f);
		Assert.False(scene.LanguageConfirm.activeSelf);
		Assert.Equal("fr", FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefLanguage, null));
		Assert.Equal("Français", scene.SelectedLanguage.text);
		Assert.Equal("Chargement...", scene.LabelLoading.GetComponent<UILabel>().text);
		Assert.Equal(new[] { "Normal", "Grand" }, scene.Font.items);
		Assert.Equal("Logo_MAD20_FR", scene.LogoMaterial.mainTexture.name);
	}

	[Fact]
	public void LanguageChangeInAGameReloadsTheScenarioTextAndMessages()
	{
		FENVIBEXPlayerPrefs.SetString(MenuOptions.kPrefLanguage, "en");
		MainMenuScene scene = MainMenuScene.Build();
		// Both the menu and a game view exist. The first change runs without a scenario and the
		// second with one.
		GameViewScene.Build();
		scene.Menu.ShowOptions();
		scene.Language.value = "Français";
		scene.Options.OnLanguageChangeConfirmed();
		Engine.Run(0.1f);
		Assert.Equal("fr", FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefLanguage, null));

		// With a scenario set, confirming German reloads the scenario's messages into
		// MasterMessageCache.
		GameData.Scenario = MoMDBManager.DB.GetAvailableScenarios(false).First();
		scene.Language.value = "Deutsch";
		scene.Options.OnLanguageChangeConfirmed();
		Engine.Run(0.1f);
		Assert.Equal("Die Türen des Herrenhauses schließen sich hinter euch.", MasterMessageCache.s_Messages["MSG_MANOR_INTRO"]);
	}
}
