using System.IO;
using FENVIBEX.Common;
using FENVIBEX.MoM;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine, as a new run of the game would.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		MoM_Globals.IsShowingMessage = false;
		GameData.Scenario = null;
	}

	/// <summary>
	/// A player who has started this version before, so the intro goes straight to the buttons.
	/// </summary>
	protected static void ReturningPlayer()
	{
		FENVIBEXPlayerPrefs.SetBool("PREF_KEY_ISFIRSTSTARTUP", false);
		FENVIBEXPlayerPrefs.SetString("PREF_LASTKNOWNVERSION", Version.AppVersion);
	}

	protected static void SaveGame(string scenarioKey) => File.WriteAllText(GameSerializer.SaveFilePath, scenarioKey);
}
