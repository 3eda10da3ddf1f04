namespace FENVIBEX.Common
{
	/// <summary>
	/// Background loops; each indexes AudioController's loop clips.
	/// </summary>
	public enum LoopID
	{
		Ambient_MainMenu,
	}
}
