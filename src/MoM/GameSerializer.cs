using System.IO;
using UnityEngine;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// The saved game: a file in the persistent data folder holding its scenario's key.
	/// </summary>
	public static class GameSerializer
	{
		public const string kSaveFileName = "SavedGame.txt";

		public static string SaveFilePath
		{
			get { return Path.Combine(Application.persistentDataPath, kSaveFileName); }
		}

		public static bool DoesSaveFileExist()
		{
			return File.Exists(SaveFilePath);
		}

		/// <summary>
		/// The saved game's scenario key, or null without a save.
		/// </summary>
		public static string LoadScenarioKey()
		{
			return DoesSaveFileExist() ? File.ReadAllText(SaveFilePath).Trim() : null;
		}
	}
}
