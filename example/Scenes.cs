/*
 * Builds the two scenes in code so the example can run without scene files. SceneBuilder's helpers
 * each create a named child under a parent, add a component to it and, for tweens and labels,
 * preset them. MainMenuScene.Build and GameViewScene.Build use those helpers to assemble a
 * hierarchy under a root that stays inactive until the very end. Components are linked through
 * public fields or by passing a field name and value to Engine.Set. Each scene keeps public
 * references to its parts so Program can inspect and drive them.
 */
using System;
using System.Linq;
using FENVIBEX.Common;
using FENVIBEX.MoM;
using UnityEngine;

/// <summary>
/// Builds the scenes in code as the scene files would: objects, components, the fields the
/// scene sets and the handlers it wires to toggles and popups. Build activates the scene,
/// which wakes its objects.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The new object is parented before its active flag is set. An active child inside an inactive
	/// root only wakes once the root is activated.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The component goes on a fresh child named name, never on parent itself, so every Add call
	/// adds one level to the hierarchy.
	/// </summary>
	public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component => Child(parent, name, active).AddComponent<T>();

	/// <summary>
	/// A widget with a tween that waits to be played.
	/// </summary>
	public static T Tweened<T>(GameObject parent, string name, bool active = true) where T : UITweener
	{
		// The tween shares its object with a UISprite for it to act on. It is disabled so nothing
		// animates until code plays it, and every tween built here lasts 0.3 seconds.
		T tween = Add<UISprite>(parent, name, active).gameObject.AddComponent<T>();
		tween.enabled = false;
		tween.duration = 0.3f;
		return tween;
	}

	public static TweenAlpha Fade(GameObject parent, string name, float from, float to, bool active = true)
	{
		// The screen cover, for example, is built with from 1 and to 0, so playing it forward
		// makes the cover transparent.
		TweenAlpha tween = Tweened<TweenAlpha>(parent, name, active);
		tween.from = from;
		tween.to = to;
		return tween;
	}

	public static UILabel Label(GameObject parent, string name, string key = null, bool active = true)
	{
		UILabel label = Add<UILabel>(parent, name, active);
		// With a null key the label's text is left unset. With a key, the LocalizedTextNGUI
		// receives a LocalizationPacket through its _localization field and, on Start, fills the
		// label's text with Localization.Get of that key.
		if (key != null)
		{
			Engine.Set(label.gameObject.AddComponent<LocalizedTextNGUI>(), "_localization", new LocalizationPacket(key));
		}
		return label;
	}

	/// <summary>
	/// Makes one clip per enum name, named after it and in the enum's order, so each index matches
	/// its enum value. For example, SoundID.UI_Button1 is at 0 and TitleScreen_Crows at 5, which is
	/// how AudioController picks a clip by casting the SoundID to int.
	/// </summary>
	public static AudioClip[] Clips<T>() => Enum.GetNames(typeof(T)).Select(name => new AudioClip { name = name }).ToArray();
}

public sealed class MainMenuScene
{
	public GameObject Root;
	public MainMenuController Menu;
	public MainMenuDialogWarning Dialog;
	public UILabel DialogLabel;
	public MenuCollectionManager Collection;
	public UIWidget DownloadWidget;
	public GameObject LabelLoading;
	public GameObject LabelDownloading;
	public UISprite ScreenCover;
	public GameObject InputBlocker;
	public GameObject Logo;
	public GameObject Companion;
	public GameObject NewContent;
	public UIButton NewGame;
	public UIButton Continue;
	/// <summary>
	/// Created here so this same instance can be handed to the menu as MatLogo, and Program can
	/// then read its texture name.
	/// </summary>
	public Material LogoMaterial = new Material();
	public AudioSource Music;

	public MenuOptions Options;
	public FENVIBEX_UIPopupList Language;
	public FENVIBEX_UIPopupList Font;
	public UILabel SelectedLanguage;
	public UILabel SelectedFont;
	public UILabel OptionsTitle;
	public UIToggle Narration;
	public UIToggle SoundFX;
	public UIToggle MusicToggle;
	public GameObject LanguageConfirm;
	public GameObject LanguageWarning;

	public static MainMenuScene Build()
	{
		MainMenuScene scene = new MainMenuScene();
		scene.Root = new GameObject("MainMenuScene");
		// The root stays inactive while components are added, so their Awake methods, including
		// the singletons' Initialize, run only after every field below has been set.
		scene.Root.SetActive(false);

		// The audio, database and asset loader sit on the Persistent object rather than under
		// UIRoot. Program later destroys only the main menu's UIRoot, so these components outlive
		// it.
		GameObject persistent = SceneBuilder.Add<PersistantGameObject>(scene.Root, "Persistent").gameObject;
		AudioController audio = persistent.AddComponent<AudioController>();
		Engine.Set(audio, "_effectsSource", SceneBuilder.Add<AudioSource>(persistent, "Effects"));
		// This background source also becomes scene.Music, so the scene exposes the same
		// AudioSource the controller plays loops on.
		Engine.Set(audio, "_backgroundSource", scene.Music = SceneBuilder.Add<AudioSource>(persistent, "Music"));
		Engine.Set(audio, "_soundClips", SceneBuilder.Clips<SoundID>());
		Engine.Set(audio, "_loopClips", SceneBuilder.Clips<LoopID>());
		persistent.AddComponent<MoMDBManager>();
		persistent.AddComponent<MoM_AssetLoader>();

		GameObject ui = SceneBuilder.Add<UIRoot>(scene.Root, "UIRoot").gameObject;
		MainMenuController menu = scene.Menu = SceneBuilder.Add<MainMenuController>(ui, "MainMenu");
		GameObject main = menu.gameObject;
		menu.PanelMainMenu = main.AddComponent<UIPanel>();
		TweenAlpha menuMain = SceneBuilder.Fade(main, "MenuMain", 0f, 1f);
		TweenAlpha menuSub = SceneBuilder.Fade(main, "MenuSub", 0f, 1f);
		menu.MenuMain = menuMain.gameObject;
		menu.MenuSub = menuSub.gameObject;
		// Each array holds a single tween, the one on the matching menu object.
		menu.MainMenuTweeners = new UITweener[] { menuMain };
		menu.SubMenuTweeners = new UITweener[] { menuSub };
		menu.QuitButton = SceneBuilder.Add<UIButton>(main, "Quit").gameObject;
		// The input blocker starts hidden.
		menu.InputBlocker = scene.InputBlocker = SceneBuilder.Add<UISprite>(main, "InputBlocker", false).gameObject;
		menu.TweenMansionsLogo = SceneBuilder.Fade(main, "Logo", 0f, 1f);
		scene.Logo = menu.TweenMansionsLogo.gameObject;
		// The screen cover starts inactive. Its sprite serves as both ScreenTransitioner and the
		// scene's ScreenCover.
		menu.TweenScreenTransitioner = SceneBuilder.Fade(main, "ScreenCover", 1f, 0f, false);
		menu.ScreenTransitioner = scene.ScreenCover = menu.TweenScreenTransitioner.GetComponent<UISprite>();
		TweenAlpha newGame = SceneBuilder.Fade(main, "NewGame", 0f, 1f);
		TweenAlpha continueGame = SceneBuilder.Fade(main, "Continue", 0f, 1f);
		// The order is New game first, then Continue. The UIButtons go on these same tweened
		// objects, so fading a button also fades what the player taps.
		menu.TweenButtons = new TweenAlpha[] { newGame, continueGame };
		Engine.Set(menu, "ButtonNewGame", scene.NewGame = newGame.gameObject.AddComponent<UIButton>());
		Engine.Set(menu, "ButtonContinue", scene.Continue = continueGame.gameObject.AddComponent<UIButton>());
		menu.TweenFog = SceneBuilder.Fade(main, "Fog", 0f, 1f);
		menu.CameraMansionTween = SceneBuilder.Tweened<TweenPosition>(main, "CameraMansion");
		menu.CameraMansionTween.from = new Vector3(0f, -2f, 0f);
		menu.CameraGateTween = SceneBuilder.Tweened<TweenPosition>(main, "CameraGate");
		menu.CameraGateTween.from = new Vector3(0f, 0f, -5f);
		// The idle Animator shares an object with the mansion camera tween and is disabled.
		menu.CameraIdleAnimation = menu.CameraMansionTween.gameObject.AddComponent<Animator>();
		menu.CameraIdleAnimation.enabled = false;
		// The companion reminder and, below, the new content promo both start inactive and carry a
		// disabled scale tween that starts from zero size.
		menu.CompanionAlpha = SceneBuilder.Fade(main, "CompanionReminder", 0f, 1f, false);
		menu.CompanionScale = menu.CompanionAlpha.gameObject.AddComponent<TweenScale>();
		menu.CompanionScale.enabled = false;
		menu.CompanionScale.from = Vector3.zero;
		scene.Companion = menu.CompanionAlpha.gameObject;
		menu.NewContentAlpha = SceneBuilder.Fade(main, "NewContentPromo", 0f, 1f, false);
		menu.NewContentScale = menu.NewContentAlpha.gameObject.AddComponent<TweenScale>();
		menu.NewContentScale.enabled = false;
		menu.NewContentScale.from = Vector3.zero;
		menu.NewContentFX = new ParticleSystem[] { SceneBuilder.Add<ParticleSystem>(menu.NewContentAlpha.gameObject, "Sparkles") };
		scene.NewContent = menu.NewContentAlpha.gameObject;
		// TransitionController goes on the Persistent object, so it also survives when UIRoot is
		// destroyed.
		Engine.Set(menu, "Transitioner", persistent.AddComponent<TransitionController>());
		Engine.Set(menu, "MatLogo", scene.LogoMaterial);

		// The warning dialog starts inactive, and its fade in from 0 to 1 is the TweenAlpha given
		// to _tweenAlpha.
		scene.Dialog = SceneBuilder.Fade(ui, "DialogWarning", 0f, 1f, false).gameObject.AddComponent<MainMenuDialogWarning>();
		Engine.Set(scene.Dialog, "_labelWarning", scene.DialogLabel = SceneBuilder.Label(scene.Dialog.gameObject, "Text"));
		Engine.Set(scene.Dialog, "_tweenAlpha", scene.Dialog.GetComponent<TweenAlpha>());
		Engine.Set(menu, "DialogWarning", scene.Dialog);

		DownloadIndicator indicator = SceneBuilder.Add<DownloadIndicator>(ui, "DownloadIndicator");
		scene.DownloadWidget = indicator.gameObject.AddComponent<UISprite>();
		Engine.Set(indicator, "WidgetIndicator", scene.DownloadWidget);
		Engine.Set(indicator, "Tweener", SceneBuilder.Fade(indicator.gameObject, "Spinner", 0.2f, 1f));
		// The loading label starts visible and the downloading label hidden.
		Engine.Set(indicator, "LabelLoading", scene.LabelLoading = SceneBuilder.Label(indicator.gameObject, "Loading", "UI_LOADING").gameObject);
		Engine.Set(indicator, "LabelDownloading", scene.LabelDownloading = SceneBuilder.Label(indicator.gameObject, "Downloading", "UI_DOWNLOADING", false).gameObject);

		// The collection screen starts inactive, with three child menus.
		scene.Collection = SceneBuilder.Add<MenuCollectionManager>(ui, "Collection", false);
		scene.Collection.MainMenu = SceneBuilder.Child(scene.Collection.gameObject, "CollectionMain");
		scene.Collection.Edition2ndMenu = SceneBuilder.Child(scene.Collection.gameObject, "Edition2nd");
		scene.Collection.Edition1stMenu = SceneBuilder.Child(scene.Collection.gameObject, "Edition1st");

		// Options are built before the root is activated, for the same reason the rest of the
		// scene is.
		BuildOptions(scene, ui);
		// Activating the root wakes every active object beneath it in one step.
		scene.Root.SetActive(true);
		return scene;
	}

	static void BuildOptions(MainMenuScene scene, GameObject ui)
	{
		// The options panel starts inactive. Each popup and toggle below sends its onChange to the
		// matching MenuOptions handler.
		MenuOptions options = scene.Options = SceneBuilder.Add<MenuOptions>(ui, "Options", false);
		GameObject panel = options.gameObject;
		scene.Menu.MenuOptions = options;

		scene.Language = SceneBuilder.Add<FENVIBEX_UIPopupList>(panel, "PopupLanguage");
		scene.Language.onChange.Add(new EventDelegate(options.OnPopupLanguageChanged));
		scene.Font = SceneBuilder.Add<FENVIBEX_UIPopupList>(panel, "PopupFont");
		scene.Font.onChange.Add(new EventDelegate(options.OnPopupFontChanged));
		scene.Narration = SceneBuilder.Add<UIToggle>(panel, "ToggleNarration");
		scene.Narration.onChange.Add(new EventDelegate(options.OnToggleNarrationChanged));
		scene.SoundFX = SceneBuilder.Add<UIToggle>(panel, "ToggleSoundFX");
		scene.SoundFX.onChange.Add(new EventDelegate(options.OnToggleSoundFxChanged));
		scene.MusicToggle = SceneBuilder.Add<UIToggle>(panel, "ToggleMusic");
		scene.MusicToggle.onChange.Add(new EventDelegate(options.OnToggleMusicChanged));
		scene.LanguageConfirm = SceneBuilder.Add<UISprite>(panel, "DialogLanguageConfirm", false).gameObject;
		// The warning label lives inside the inactive confirm dialog, so it only shows together
		// with that dialog.
		scene.LanguageWarning = SceneBuilder.Label(scene.LanguageConfirm, "LanguageWarning", "UI_LANGUAGE_WARNING").gameObject;

		Engine.Set(options, "PopupLanguage", scene.Language);
		Engine.Set(options, "LabelSelectedLanguage", scene.SelectedLanguage = SceneBuilder.Label(panel, "SelectedLanguage"));
		Engine.Set(options, "PopupFont", scene.Font);
		Engine.Set(options, "LabelSelectedFont", scene.SelectedFont = SceneBuilder.Label(panel, "SelectedFont"));
		Engine.Set(options, "LabelOptionsTitle", scene.OptionsTitle = SceneBuilder.Label(panel, "Title", "UI_OPTIONS"));
		Engine.Set(options, "ToggleNarration", scene.Narration);
		Engine.Set(options, "ToggleSoundFX", scene.SoundFX);
		Engine.Set(options, "ToggleMusic", scene.MusicToggle);
		Engine.Set(options, "DialogLanguageConfirm", scene.LanguageConfirm);
		// Handed over as the UILabel component, not as its GameObject.
		Engine.Set(options, "LabelLanguageWarning", scene.LanguageWarning.GetComponent<UILabel>());
	}
}

public sealed class GameViewScene
{
	public GameObject Root;
	public GameViewButton MenuButton;
	public UILabel MenuButtonLabel;
	public UIPanel CutsceneLayer;
	public AudioSource CutsceneSource;
	public GameObject Tiles;
	public Node[] Nodes;
	public SpriteRenderer Darkening;
	public Camera MapCamera;
	public UIDraggableCameraNew CameraDrag;
	public PuzzleViewController Puzzle;

	public static GameViewScene Build()
	{
		// Like the main menu, this root stays inactive until every part is in place.
		GameViewScene scene = new GameViewScene();
		scene.Root = new GameObject("GameViewScene");
		scene.Root.SetActive(false);
		// GameController is added only here, so GameController.Instance exists only once this
		// scene is built.
		SceneBuilder.Add<GameController>(scene.Root, "Game");

		// Prefabs wait under an inactive holder, as assets do.
		GameObject prefabs = SceneBuilder.Child(scene.Root, "Prefabs", false);
		// The Intro prefab and its narration clip are both registered under the name Intro,
		// matching the rule that a cutscene's resources are named after it.
		GameObject cutscene = SceneBuilder.Add<UISprite>(prefabs, "Intro").gameObject;
		Engine.Register(Cutscene.Intro.ToString(), cutscene);
		Engine.Register(Cutscene.Intro.ToString(), new AudioClip { name = "IntroNarration" });
		// The highlight prefab sits under the inactive Prefabs holder. The pool's copies are
		// instantiated from it and reparented under the pool.
		TweenAlpha highlightFade = SceneBuilder.Fade(prefabs, "Highlight", 0f, 1f);
		GameViewHighlight highlight = highlightFade.gameObject.AddComponent<GameViewHighlight>();
		highlight.HighlightRenderer = highlight.gameObject.AddComponent<SpriteRenderer>();
		Engine.Set(highlight, "_tweenAlpha", highlightFade);

		GameObject ui = SceneBuilder.Add<UIRoot>(scene.Root, "UIRoot").gameObject;
		GameViewManager gameView = SceneBuilder.Add<GameViewManager>(ui, "GameView");
		scene.MenuButton = SceneBuilder.Add<GameViewButton>(gameView.gameObject, "ButtonGameMenu");
		// Clicks on the game menu button are given a 0.5-second delay.
		scene.MenuButton.ClickDelay = 0.5f;
		scene.MenuButtonLabel = SceneBuilder.Label(scene.MenuButton.gameObject, "Label", "UI_MENU");
		Engine.Set(gameView, "_buttonGameMenu", scene.MenuButton);

		CutsceneController cutscenes = SceneBuilder.Add<CutsceneController>(ui, "Cutscenes");
		cutscenes.UIRoot = scene.CutsceneLayer = SceneBuilder.Add<UIPanel>(cutscenes.gameObject, "CutsceneLayer");
		scene.CutsceneSource = SceneBuilder.Add<AudioSource>(cutscenes.gameObject, "CutsceneAudio");
		cutscenes.CutsceneAudio = scene.CutsceneSource.gameObject.AddComponent<CutsceneAudio>();

		scene.CameraDrag = SceneBuilder.Add<UIDraggableCameraNew>(ui, "MapDragSurface");
		// Drag input is on, and scroll input is multiplied by 10.
		scene.CameraDrag.InputEnabled = true;
		scene.CameraDrag.scrollWheelFactor = 10f;
		scene.Puzzle = SceneBuilder.Add<PuzzleViewController>(ui, "Puzzle");

		MapBounds bounds = SceneBuilder.Add<MapBounds>(scene.Root, "Map");
		// A center of (5, 5, 0) and a size of (10, 10, 2) give x and y ranges of 0 to 10 and a z
		// range of -1 to 1. Both nodes and the camera's start position fall inside these bounds.
		bounds._bounds = new Bounds(new Vector3(5f, 5f, 0f), new Vector3(10f, 10f, 2f));
		scene.Tiles = SceneBuilder.Add<MoM_MapTileManager>(bounds.gameObject, "Tiles").gameObject;
		SceneBuilder.Child(scene.Tiles, "Tile1");
		// Tile2 starts inactive while Tile1 is active.
		SceneBuilder.Child(scene.Tiles, "Tile2", false);
		scene.Nodes = new[] { SceneBuilder.Add<Node>(bounds.gameObject, "Node1"), SceneBuilder.Add<Node>(bounds.gameObject, "Node2") };
		scene.Nodes[0].transform.position = new Vector3(2f, 3f, 0f);
		scene.Nodes[1].transform.position = new Vector3(7f, 4f, 0f);

		HighlightPool pool = SceneBuilder.Add<HighlightPool>(scene.Root, "Highlights");
		Engine.Set(pool, "_prefab", highlight);
		// The darkening renderer starts inactive. Program checks its activeSelf after a node is
		// highlighted.
		Engine.Set(pool, "_globalDarkeningRenderer", scene.Darkening = SceneBuilder.Add<SpriteRenderer>(pool.gameObject, "Darkening", false));

		// CameraController requires a Camera, so adding it also adds the Camera that GetComponent
		// returns here.
		scene.MapCamera = SceneBuilder.Add<CameraController>(scene.Root, "MapCamera").GetComponent<Camera>();
		// The camera starts at the bounds' center, so the spring back into MapBounds has nothing
		// to correct at first.
		scene.MapCamera.transform.position = new Vector3(5f, 5f, 0f);

		scene.Root.SetActive(true);
		return scene;
	}
}
