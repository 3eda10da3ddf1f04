using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// This component should be attached to the main map. You can use this via static calls.
	/// </summary>
	public class MapBounds : SingletonBehaviour<MapBounds>
	{
		[SerializeField]
		public Bounds _bounds;
		public float Border = 1.0f;

		public static bool Contains(Vector3 worldPosition)
		{
			MapBounds mapBounds = (SingletonBehaviour<MapBounds>.s_instance as MapBounds);
			// With no instance every point counts as outside.
			return (mapBounds != null) ? mapBounds._bounds.Contains(worldPosition) : false;
		}

		public static Vector3 ClampToBounds(Vector3 worldPosition)
		{
			MapBounds mapBounds = (SingletonBehaviour<MapBounds>.s_instance as MapBounds);
			// With no instance the point is returned unchanged.
			return (mapBounds != null) ? mapBounds._bounds.ClosestPoint(worldPosition) : worldPosition;
		}

		public static void UpdateBounds(float minX, float minY, float maxX, float maxY)
		{
			MapBounds mapBounds = (SingletonBehaviour<MapBounds>.s_instance as MapBounds);

			if (mapBounds != null)
			{
				mapBounds.ImplUpdateBounds(minX, minY, maxX, maxY);
			}
		}

		protected override void Initialize()
		{
			// Border must be positive...
			Border = Mathf.Max(Border, 1);

			// Reapplies the inspector bounds through the same path so Border is included.
			ImplUpdateBounds(_bounds.min.x, _bounds.min.y, _bounds.max.x, _bounds.max.y);
		}

		private void ImplUpdateBounds(float minX, float minY, float maxX, float maxY)
		{
			// Only X and Y are padded; Z keeps the current depth. E.g. minX 0 with Border 1 gives
			// -1.
			_bounds.SetMinMax(new Vector3(minX - Border, minY - Border, _bounds.min.z), new Vector3(maxX + Border, maxY + Border, _bounds.max.z));
		}
	}
}
