namespace FENVIBEX.Common
{
	/// <summary>
	/// How a popup looks; the default style.
	/// </summary>
	public class PopupStyle
	{
	}
}
