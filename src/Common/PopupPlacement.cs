/*
 * Records where a popup goes: whether it follows its target, what it centers on and an offset. All
 * three are set once in the constructor and are read-only afterwards.
 */
using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Where a popup goes.
	/// </summary>
	public class PopupPlacement
	{
		public enum PopupCenterOn
		{
			Center,
		}

		public bool				FollowTarget { get; private set; }
		public PopupCenterOn	CenterOn { get; private set; }
		public Vector3			Offset { get; private set; }

		public PopupPlacement(bool followTarget, PopupCenterOn centerOn, Vector3 offset)
		{
			FollowTarget = followTarget;
			CenterOn = centerOn;
			Offset = offset;
		}
	}
}
