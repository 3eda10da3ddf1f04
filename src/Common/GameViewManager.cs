/*
 * Relays clicks on the game menu button to callbacks registered through static methods on the
 * singleton. Initialize subscribes to the button and Shutdown unsubscribes, while the static calls
 * do nothing when no instance exists.
 */
using UnityEngine;

namespace FENVIBEX.Common
{
	public class GameViewManager : SingletonBehaviour<GameViewManager>
	{
		public delegate void GameMenuClickedDelegate();

		event GameMenuClickedDelegate GameMenuClicked;

		[SerializeField]
		GameViewButton	_buttonGameMenu;

		protected override void Initialize()
		{
			Register();
		}

		public static void RegisterGameMenuCallback(GameMenuClickedDelegate callback)
		{
			GameViewManager gameViewManager = (SingletonBehaviour<GameViewManager>.s_instance as GameViewManager);

			if (gameViewManager != null) 
			{
				gameViewManager.ImplRegisterGameMenuCallback(callback);
			}
		}

		public static void UnregisterGameMenuCallback(GameMenuClickedDelegate callback)
		{
			GameViewManager gameViewManager = (SingletonBehaviour<GameViewManager>.s_instance as GameViewManager);

			if (gameViewManager != null) 
			{
				gameViewManager.ImplUnregisterGameMenuCallback(callback);
			}
		}
		
		protected virtual void Register()
		{
			// Unsubscribing first keeps repeated Register calls from adding the handler twice.
			Unregister();

			if (_buttonGameMenu != null)
			{
				_buttonGameMenu.Clicked += OnGameMenuButtonClicked;
			}
		}

		protected virtual void Unregister()
		{
			if (_buttonGameMenu != null)
			{
				_buttonGameMenu.Clicked -= OnGameMenuButtonClicked;
			}
		}

		void ImplRegisterGameMenuCallback(GameMenuClickedDelegate callback)
		{
			// Removing before adding means registering the same callback twice leaves one
			// subscription, so it fires once per click.
			ImplUnregisterGameMenuCallback(callback);

			if (callback != null)
			{
				GameMenuClicked += callback;
			}
		}

		void ImplUnregisterGameMenuCallback(GameMenuClickedDelegate callback)
		{
			if (callback != null)
			{
				GameMenuClicked -= callback;
			}
		}

		/// <summary>
		/// The button argument is ignored; each registered callback is invoked with no arguments.
		/// </summary>
		void OnGameMenuButtonClicked(GameViewButton button)
		{
			if (GameMenuClicked != null)
			{
				GameMenuClicked();
			}
		}

		protected override void Shutdown()
		{
			Unregister();
			base.Shutdown();
		}
	}
}
