using System;
using FENVIBEX.Common;
using UnityEngine;

/// <summary>
/// The host's part: loads the main menu, then a game view, runs their frames and plays a short
/// session as a player would, printing what the player sees and hears.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		MainMenuScene menu = MainMenuScene.Build();
		Play("The main menu starts", 5f);
		Console.WriteLine("  sees the companion reminder: " + menu.Companion.activeSelf);
		menu.Menu.HideCompanionReminder();
		Play("Closes the reminder", 2f);
		Console.WriteLine("  sees the new content promo: " + menu.NewContent.activeSelf);
		menu.Menu.HideNewContentPromo();
		Play("Closes the promo", 3f);
		Console.WriteLine("  sees the logo " + menu.LogoMaterial.mainTexture.name + ": " + menu.Logo.activeInHierarchy);
		Console.WriteLine("  New game enabled: " + menu.NewGame.isEnabled + ", Continue enabled: " + menu.Continue.isEnabled);
		menu.Menu.OnButtonNewGameClicked();
		Play("Taps New game", 0.1f);
		Console.WriteLine("  the game setup loads: " + Engine.SceneRequested);

		// The persistent object stays; the rest of the main menu goes with the scene change.
		UnityEngine.Object.Destroy(menu.Menu.transform.parent.gameObject);
		GameViewScene game = GameViewScene.Build();
		GameViewManager.RegisterGameMenuCallback(() => Console.WriteLine("  the game menu opens"));
		Play("The game view starts", 0.5f);
		Console.WriteLine("  sees the button " + game.MenuButtonLabel.text);
		Console.WriteLine("Taps " + game.MenuButtonLabel.text + ":");
		EventDelegate.Execute(game.MenuButton.GetComponent<UIEventTrigger>().onClick);

		game.CameraDrag.Press(true);
		for (int i = 0; i < 4; ++i)
		{
			game.CameraDrag.Drag(new Vector2(-2f, 1f));
			Engine.Frame();
		}
		game.CameraDrag.Press(false);
		Play("Drags the map", 1f);
		Console.WriteLine("  the camera is at " + game.MapCamera.transform.position);

		HighlightPool.HighlightNode(game.Nodes[1], 0.2f, true, highlight => Console.WriteLine("  a highlight appears at " + highlight.transform.position));
		Play("A node is highlighted", 0.5f);
		Console.WriteLine("  the map is darkened: " + game.Darkening.gameObject.activeSelf);
	}

	static void Play(string what, float seconds)
	{
		Console.WriteLine(what + ":");
		Engine.Run(seconds);
		foreach (string sound in Engine.Heard)
		{
			Console.WriteLine("  hears " + sound);
		}
		Engine.Heard.Clear();
	}
}
