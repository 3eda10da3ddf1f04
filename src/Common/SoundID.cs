namespace FENVIBEX.Common
{
	/// <summary>
	/// One-shot sounds; each indexes AudioController's sound clips.
	/// </summary>
	public enum SoundID
	{
		UI_Button1,
		UI_SoftButton,
		UI_UISlideIn,
		UI_UISlideOut,
		UI_NewContent,
		TitleScreen_Crows,
	}
}
