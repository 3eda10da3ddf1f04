namespace FENVIBEX.MoM
{
	/// <summary>
	/// The game being played.
	/// </summary>
	public static class GameData
	{
		public static Scenario Scenario { get; set; }

		public static bool HasSaveData()
		{
			return GameSerializer.DoesSaveFileExist();
		}
	}
}
