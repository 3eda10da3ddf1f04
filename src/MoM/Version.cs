/*
 * Holds the app version string as a compile-time constant.
 */
namespace FENVIBEX.MoM
{
	public static class Version
	{
		public const string AppVersion = "1.0.0";
	}
}
