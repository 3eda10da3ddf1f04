using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// Leaves the main menu for the game setup or the saved game.
	/// </summary>
	public class TransitionController : MonoBehaviour
	{
		public const string kSceneSetup	= "Setup";
		public const string kSceneGame	= "Game";

		public void TransitionToSetup()
		{
			SceneManager.LoadScene(kSceneSetup);
		}

		/// <summary>
		/// Loads the saved game's scenario and opens the game, unless the scenario can't be found
		/// or isn't owned.
		/// </summary>
		public ErrorCode TransitionToSavedGameScreen()
		{
			string scenarioKey = GameSerializer.LoadScenarioKey();
			Scenario scenario = null;
			foreach (Scenario available in MoMDBManager.DB.GetAvailableScenarios(true))
			{
				if (available.Name.Key == scenarioKey)
				{
					scenario = available;
				}
			}

			if (scenario == null)
			{
				return ErrorCode.SAVE_NOT_LOADED;
			}
			if (scenario.IsOwned == false)
			{
				return ErrorCode.IAP_NOT_OWNED;
			}

			GameData.Scenario = scenario;
			SceneManager.LoadScene(kSceneGame);
			return ErrorCode.NONE;
		}
	}
}
