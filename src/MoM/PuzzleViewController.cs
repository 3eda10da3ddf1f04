using FENVIBEX.Common;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// The puzzle panel, shown and hidden through MenuViewManager's static calls.
	/// </summary>
	public class PuzzleViewController : MenuViewManager<PuzzleViewController>
	{
	}
}
