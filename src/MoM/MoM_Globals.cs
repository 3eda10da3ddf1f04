namespace FENVIBEX.MoM
{
	public static class MoM_Globals
	{
		/// <summary>
		/// True while a message is shown over the map.
		/// </summary>
		public static bool IsShowingMessage { get; set; }
	}
}
