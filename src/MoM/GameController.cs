using FENVIBEX.Common;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// Runs a game; present only in the game scene.
	/// </summary>
	public class GameController : SingletonBehaviour<GameController>
	{
		public static GameController Instance { get { return s_instance as GameController; } }

		protected override void Initialize()
		{
		}
	}
}
