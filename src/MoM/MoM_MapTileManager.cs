using FENVIBEX.Common;
using UnityEngine;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// Holds the map tiles as its children; a revealed tile is an active one.
	/// </summary>
	public class MoM_MapTileManager : SingletonBehaviour<MoM_MapTileManager>
	{
		public static int GetRevealedTileCount()
		{
			MoM_MapTileManager manager = s_instance as MoM_MapTileManager;
			int count = 0;
			if (manager != null)
			{
				foreach (Transform tile in manager.transform)
				{
					if (tile.gameObject.activeSelf)
					{
						++count;
					}
				}
			}
			return count;
		}

		protected override void Initialize()
		{
		}
	}
}
