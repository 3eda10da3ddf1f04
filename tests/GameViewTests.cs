/*
 * Exercises the game view pieces on a scene from GameViewScene.Build, and each test starts from
 * the reset engine that the SceneTest constructor provides. Time moves only through Engine.Frame
 * and Engine.Run, so each delay and tween is checked by stepping to just before and just after it.
 * Input is simulated by calling press, drag and click handlers directly or by filling
 * UICamera.activeTouches. Results are read back from component state, Engine.Heard and
 * Engine.Logged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FENVIBEX.Common;
using FENVIBEX.MoM;
using UnityEngine;
using Xunit;

public class GameViewTests : SceneTest
{
	/// <summary>
	/// Counts LoadModel calls so a test can tell whether assigning a model reloads the view.
	/// </summary>
	public class ItemView : MiniViewBase<string>
	{
		public int Loads;

		protected override void LoadModel() => ++Loads;
	}

	/// <summary>
	/// Opens the protected create, remove and find calls to the test, and records the view whose
	/// click reached OnMiniViewClicked.
	/// </summary>
	public class ItemViewManager : MenuViewManager<ItemViewManager>
	{
		public MiniViewBase Clicked;

		public ItemView Create() => CreateNewView<ItemView>();
		public void Remove(MiniViewBase view) => RemoveView(view);
		public MiniViewBase Find(string model) => FindView(view => ((ItemView)view).Model == model);
		protected override void OnMiniViewClicked(MiniViewBase miniView) => Clicked = miniView;
	}

	enum Sample
	{
		[Description("The first")]
		First,
		Second,
	}

	/// <summary>
	/// Presses, moves twice by -dx along x, then releases; the drag test shows that a negative x
	/// delta moves the camera towards larger x.
	/// </summary>
	static void Drag(UIDraggableCameraNew drag, float dx)
	{
		drag.Press(true);
		drag.Drag(new Vector2(-dx, 0f));
		drag.Drag(new Vector2(-dx, 0f));
		drag.Press(false);
	}

	[Fact]
	public void CutscenePlaysUnderTheUIRootWithItsAudioAndTheSecondTapSkipsIt()
	{
		GameViewScene scene = GameViewScene.Build();
		CutsceneController.HalfTransitionAndPlay(Cutscene.Finale);
		Assert.Equal(0, scene.CutsceneLayer.transform.childCount);
		Assert.False(scene.CutsceneSource.isPlaying);

		CutsceneController.HalfTransitionAndPlay(Cutscene.Intro);
		Assert.Equal("Intro", scene.CutsceneLayer.transform.GetChild(0).gameObject.name);
		Assert.Equal(new[] { "IntroNarration" }, Engine.Heard);
		// The first tap does not complete the cutscene. Only the second does, and it also stops
		// both the scene's source and the controller's cutscene audio.
		CutsceneController.Instance.OnCutsceneTapped();
		Assert.False(CutsceneController.CutsceneCompleted);
		CutsceneController.Instance.OnCutsceneTapped();
		Assert.True(CutsceneController.CutsceneCompleted);
		Assert.False(scene.CutsceneSource.isPlaying || CutsceneController.Instance.CutsceneAudio.IsPlaying);
	}

	[Fact]
	public void GameMenuClickReachesEachCallbackOnceAndDropsClicksWithinTheDelay()
	{
		GameViewScene scene = GameViewScene.Build();
		Engine.Run(1f);
		int clicks = 0;
		GameViewManager.GameMenuClickedDelegate callback = () => ++clicks;
		GameViewManager.RegisterGameMenuCallback(callback);
		// Registering the same callback twice still leads to a single call per click.
		GameViewManager.RegisterGameMenuCallback(callback);
		List<EventDelegate> onClick = scene.MenuButton.GetComponent<UIEventTrigger>().onClick;
		EventDelegate.Execute(onClick);
		// The second click in the same instant falls within the delay and is dropped, so clicks
		// stays at 1.
		EventDelegate.Execute(onClick);
		Assert.Equal(1, clicks);
		// After half a second a click passes again, so the delay is at most 0.5 s.
		Engine.Run(0.5f);
		EventDelegate.Execute(onClick);
		Assert.Equal(2, clicks);
		GameViewManager.UnregisterGameMenuCallback(callback);
		Engine.Run(0.5f);
		EventDelegate.Execute(onClick);
		Assert.Equal(2, clicks);
	}

	[Fact]
	public void ButtonShowsAndHidesWithOrWithoutTweenAndTakesNewText()
	{
		GameViewScene scene = GameViewScene.Build();
		new GameObject("Persistent").AddComponent<PersistantGameObject>();
		Engine.Frame();
		Assert.Equal("Menu", scene.MenuButtonLabel.text);
		GameViewButton button = scene.MenuButton;
		button.SetVisible(false, false);
		Assert.False(button.gameObject.activeSelf);
		button.SetVisible(true, false);
		// Hiding with a tween fades the alpha to 0 within 0.6 s, and showing with a tween brings
		// it to 0.2 rather than 1.
		button.SetVisible(false, true);
		Engine.Run(0.6f);
		Assert.Equal(0f, button.GetComponent<TweenAlpha>().value);
		button.SetVisible(true, true);
		Engine.Run(0.6f);
		Assert.Equal(0.2f, button.GetComponent<TweenAlpha>().value);
		button.SetLocalization(new LocalizationPacket("UI_OPTIONS"));
		Assert.Equal("Options", scene.MenuButtonLabel.text);
	}

	[Fact]
	public void HighlightSpawnsAtTheNodeAfterTheDelayAndClearsBackToItsDefaults()
	{
		GameViewScene scene = GameViewScene.Build();
		SceneBuilder.Add<HighlightPool>(scene.Root, "SecondPool");
		GameViewHighlight spawned = null;
		// Nothing has spawned after 0.4 s of the 0.5 s delay. After 0.6 s the highlight sits at
		// the node's position and the darkening is active.
		HighlightPool.HighlightNode(scene.Nodes[1], 0.5f, true, highlight => spawned = highlight);
		Engine.Run(0.4f);
		Assert.Null(spawned);
		Engine.Run(0.2f);
		Assert.Equal(scene.Nodes[1].transform.position, spawned.transform.position);
		Assert.True(spawned.gameObject.activeInHierarchy && scene.Darkening.gameObject.activeSelf);

		spawned.InitializeHighlight(new Sprite { rect = new Rect(0f, 0f, 100f, 50f) }, Color.white);
		Assert.Equal(new Vector3(1.05f, 1.1f, 1f), spawned.transform.localScale);
		spawned.SetSortingLayer("Overlay", 3);
		Assert.Equal("Overlay", spawned.HighlightRenderer.sortingLayerName);
		bool cleared = false;
		// Clearing finishes between 0.2 and 0.4 s later and restores the Default layer, order 0
		// and unit scale.
		HighlightPool.ClearHighlight(spawned, () => cleared = true);
		Engine.Run(0.2f);
		Assert.False(cleared);
		Engine.Run(0.2f);
		Assert.True(cleared);
		Assert.Equal(("Default", 0), (spawned.HighlightRenderer.sortingLayerName, spawned.HighlightRenderer.sortingOrder));
		Assert.Equal(Vector3.one, spawned.transform.localScale);

		GameViewHighlight reused = null;
		// With a zero delay the callback runs before HighlightNode returns, and it receives the
		// cleared instance again from the pool.
		HighlightPool.HighlightNode(scene.Nodes[0], 0f, false, highlight => reused = highlight);
		Assert.Same(spawned, reused);
		// ClearHighlights hides both the highlight and the darkening.
		HighlightPool.ClearHighlights();
		Assert.False(spawned.gameObject.activeSelf || scene.Darkening.gameObject.activeSelf);
	}

	[Fact]
	public void MapBoundsArePaddedByAtLeastOneAndWithoutAMapEveryPointIsOutside()
	{
		Vector3 outside = new Vector3(20f, 5f, 0f);
		// With no MapBounds present, every point is outside and clamping returns the point
		// unchanged.
		Assert.False(MapBounds.Contains(new Vector3(5f, 5f, 0f)));
		Assert.Equal(outside, MapBounds.ClampToBounds(outside));

		GameObject map = new GameObject("Map");
		// The object stays inactive while _bounds and Border are set, so both are in place when
		// the component is activated.
		map.SetActive(false);
		MapBounds bounds = map.AddComponent<MapBounds>();
		bounds._bounds = new Bounds(new Vector3(5f, 5f, 0f), new Vector3(10f, 10f, 2f));
		bounds.Border = 0f;
		map.SetActive(true);
		// The bounds span 0 to 10 on x and y. With Border 0, (-0.9, 10.9) is still inside and (20,
		// 5) clamps to x 11, a padding of 1.
		Assert.True(MapBounds.Contains(new Vector3(-0.9f, 10.9f, 0f)));
		Assert.Equal(new Vector3(11f, 5f, 0f), MapBounds.ClampToBounds(outside));
		MapBounds.UpdateBounds(0f, 0f, 20f, 10f);
		Assert.True(MapBounds.Contains(outside));
	}

	[Fact]
	public void DragMovesTheCameraMomentumCarriesOnAndTheSpringBringsItBack()
	{
		GameViewScene scene = GameViewScene.Build();
		Transform camera = scene.MapCamera.transform;
		Engine.Frame();
		scene.CameraDrag.Press(true);
		scene.CameraDrag.Drag(new Vector2(-2f, 0f));
		Assert.Equal(5f, camera.position.x);
		// The second -2 step moves the camera from x 5 to 7.
		scene.CameraDrag.Drag(new Vector2(-2f, 0f));
		Assert.Equal(7f, camera.position.x);
		scene.CameraDrag.Press(false);
		Engine.Frame();
		Assert.True(camera.position.x > 7f);

		// This drag overshoots past x 17, and within 2 s the spring returns the camera to (11, 5,
		// 0).
		Drag(scene.CameraDrag, 10f);
		Assert.True(camera.position.x > 17f);
		Engine.Run(2f);
		Assert.Equal(new Vector3(11f, 5f, 0f), camera.position);
	}

	[Fact]
	public void CameraStaysWithoutRevealedTilesWhileAMessageShowsOrThePuzzleIsVisible()
	{
		GameViewScene scene = GameViewScene.Build();
		Engine.Frame();
		// Each of the three drags happens while one blocking condition holds: a message showing,
		// the puzzle visible, then the first child of Tiles off. The camera ends where it started.
		MoM_Globals.IsShowingMessage = true;
		Drag(scene.CameraDrag, 3f);
		MoM_Globals.IsShowingMessage = false;
		PuzzleViewController.Show();
		Drag(scene.CameraDrag, 3f);
		PuzzleViewController.Hide();
		scene.Tiles.transform.GetChild(0).gameObject.SetActive(false);
		Drag(scene.CameraDrag, 3f);
		Engine.Run(1f);
		Assert.Equal(new Vector3(5f, 5f, 0f), scene.MapCamera.transform.position);
	}

	[Fact]
	public void TwoFingersMovingApartZoomIn()
	{
		GameViewScene scene = GameViewScene.Build();
		Engine.Frame();
		// The two touches move away from each other, an outward pinch that should shrink
		// orthographicSize below the default of 5.
		UICamera.activeTouches.Add(new UICamera.MouseOrTouch { pos = new Vector2(100f, 100f), delta = new Vector2(-10f, -10f) });
		UICamera.activeTouches.Add(new UICamera.MouseOrTouch { pos = new Vector2(300f, 300f), delta = new Vector2(10f, 10f) });
		Engine.Frame();
		UICamera.activeTouches.Clear();
		Engine.Run(1f);
		Assert.InRange(scene.MapCamera.orthographicSize, 2f, 4.9f);
	}

	[Fact]
	public void PanelShowsHidesAndTogglesThroughStaticCallsAndSignalsIt()
	{
		GameViewScene scene = GameViewScene.Build();
		List<bool> changes = new List<bool>();
		scene.Puzzle.VisibilityChanged += changes.Add;
		Assert.False(PuzzleViewController.IsVisible);
		// Showing twice signals once, ToggleVisibility then hides, and Hide while already hidden
		// signals nothing, which gives exactly true and then false.
		PuzzleViewController.Show();
		PuzzleViewController.Show();
		Assert.True(PuzzleViewController.IsVisible);
		PuzzleViewController.ToggleVisibility();
		PuzzleViewController.Hide();
		Assert.False(scene.Puzzle.gameObject.activeSelf);
		Assert.Equal(new[] { true, false }, changes);
	}

	[Fact]
	public void ViewManagerPutsNewViewsInItsGridPassesOnTheirClicksAndRemovesThem()
	{
		GameObject root = new GameObject("Scene");
		// The root stays inactive while the private _grid and _prefabItemView fields are set
		// through Engine.Set, so the manager sees them when it activates.
		root.SetActive(false);
		ItemViewManager manager = SceneBuilder.Add<ItemViewManager>(root, "Items");
		UIGrid grid = SceneBuilder.Add<UIGrid>(manager.gameObject, "Grid");
		Engine.Set(manager, "_grid", grid);
		Engine.Set(manager, "_prefabItemView", SceneBuilder.Add<ItemView>(SceneBuilder.Child(root, "Prefabs", false), "Item").gameObject);
		root.SetActive(true);

		ItemView first = manager.Create();
		ItemView second = manager.Create();
		first.Model = "sword";
		second.Model = "shield";
		first.Model = "sword";
		Assert.Equal(1, first.Loads);
		Assert.Equal(new Vector3(200f, 0f, 0f), second.transform.position);
		second.OnMiniViewButtonClicked();
		Assert.Same(second, manager.Clicked);
		Assert.Same(second, manager.Find("shield"));
		manager.Remove(second);
		Assert.Null(manager.Find("shield"));
		Assert.Equal(1, grid.transform.childCount);

		// A prefab without an ItemView makes Create return null and log the missing-component
		// message.
		Engine.Set(manager, "_prefabItemView", new GameObject("NotAnItem"));
		Assert.Null(manager.Create());
		Assert.Contains("Game object doesn't have " + typeof(ItemView) + " component!", Engine.Logged);
	}

	[Fact]
	public void EnumDescriptionIsItsAttributeElseItsName()
	{
		Assert.Equal("The first", Sample.First.GetDescription());
		Assert.Equal("Second", Sample.Second.GetDescription());
		// A value outside the enum has no name, so its number is returned as text.
		Assert.Equal("7", ((Sample)7).GetDescription());
	}
}
