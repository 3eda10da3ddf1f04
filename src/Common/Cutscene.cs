namespace FENVIBEX.Common
{
	/// <summary>
	/// The cutscenes; each one's prefab and audio clip are resources named after it.
	/// </summary>
	public enum Cutscene
	{
		Intro,
		Finale,
	}
}
