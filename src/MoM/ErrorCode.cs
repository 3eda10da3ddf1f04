/*
 * Three error codes; NONE is the first, with value zero.
 */
namespace FENVIBEX.MoM
{
	public enum ErrorCode
	{
		NONE,
		IAP_NOT_OWNED,
		SAVE_NOT_LOADED,
	}
}
