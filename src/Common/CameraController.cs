using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Moves and zooms the map camera, and springs it back inside MapBounds.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraController : SingletonBehaviour<CameraController>
	{
		const float kSpringSpeed = 20f;	// World units a second

		#region Editor properties
		[SerializeField]
		float	_minZoom = 2f;
		[SerializeField]
		float	_maxZoom = 10f;
		#endregion Editor properties

		#region Implementation
		Camera	_camera;
		bool	_springEnabled = true;
		#endregion Implementation

		static CameraController Instance { get { return s_instance as CameraController; } }

		public static void Drag(Vector2 offset)
		{
			if (Instance != null)
			{
				Instance.transform.position += offset;
			}
		}

		/// <summary>
		/// Zooms in for a positive delta, within the zoom limits.
		/// </summary>
		public static void Scroll(float delta)
		{
			if (Instance != null)
			{
				Instance._camera.orthographicSize = Mathf.Clamp(Instance._camera.orthographicSize - delta, Instance._minZoom, Instance._maxZoom);
			}
		}

		public static void SetSpringEnable(bool enable)
		{
			if (Instance != null)
			{
				Instance._springEnabled = enable;
			}
		}

		/// <summary>
		/// False inside MapBounds; else snaps back (immediate) or springs back over the next frames
		/// and returns true. Springing turns the spring on.
		/// </summary>
		public static bool ConstrainToBounds(bool immediate)
		{
			if (Instance == null)
			{
				return false;
			}
			if (!immediate)
			{
				Instance._springEnabled = true;
			}
			Vector3 position = Instance.transform.position;
			if (MapBounds.Contains(position))
			{
				return false;
			}
			if (immediate)
			{
				Instance.transform.position = MapBounds.ClampToBounds(position);
			}
			return true;
		}

		protected override void Initialize()
		{
			_camera = GetComponent<Camera>();
		}

		void Update()
		{
			Vector3 position = transform.position;
			if (_springEnabled && !MapBounds.Contains(position))
			{
				transform.position = Vector3.MoveTowards(position, MapBounds.ClampToBounds(position), kSpringSpeed * Time.deltaTime);
			}
		}
	}
}
