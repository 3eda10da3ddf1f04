/*
 * Pools highlight objects and places them at nodes, turning on a shared darkening sprite with
 * highlights and off when all are cleared. A static instance routes the static calls, and each
 * static method returns without effect when none exists.
 */
using UnityEngine;

namespace FENVIBEX.Common
{
	public class HighlightPool : Pool<GameViewHighlight>
	{
		[SerializeField]
		SpriteRenderer _globalDarkeningRenderer;

		static HighlightPool s_instance;

		void Awake()
		{
			// A second pool destroys only this component, not its GameObject, and the existing
			// instance stays in place.
			if (s_instance != null && s_instance != this)
			{
				// Only one instance at a time...
				Destroy(this);
				return;
			}
			s_instance = this;
		}
		protected override void OnDestroy()
		{
			if (s_instance == this)
			{
				s_instance = null;
			}

			base.OnDestroy();
		}

		public static void HighlightNode(Node node, float delay = 0.0f, bool addDarkening = true, SpawnObjectDelegate callback = null)
		{
			if (s_instance == null)
			{
				return;
			}

			if (node != null)
			{
				s_instance.SpawnObject(node.transform.position, node.transform.rotation, delay, callback);

				if (addDarkening && s_instance._globalDarkeningRenderer != null)
				{
					s_instance._globalDarkeningRenderer.gameObject.SetActive(true);
				}
			}
		}
		
		public static void ClearHighlight(GameViewHighlight highlight, GameViewHighlight.ResetFinishedDelegate clearCallBack = null)
		{
			if (s_instance == null)
			{
				return;
			}

			// ResetObject is called first, then the highlight's own reset tweens it out and
			// restores its sprite, color, sorting and scale.
			s_instance.ResetObject(highlight);

			if (highlight != null)
			{
				highlight.Reset(true, clearCallBack);
			}
		}

		public static void ClearHighlights()
		{
			if (s_instance != null)
			{
				s_instance.ResetPool();
			}

			if (s_instance != null && s_instance._globalDarkeningRenderer != null)
			{
				s_instance._globalDarkeningRenderer.gameObject.SetActive(false);
			}
		}

		protected override void StartNewObject(GameViewHighlight newObject)
		{
		}
	}	// HighLightPool
}	// FENVIBEX.Common namespace
