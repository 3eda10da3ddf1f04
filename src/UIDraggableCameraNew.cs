using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it drag the camera by listening to UICamera drag events and then moving
/// the camera controller by the delta. Two-finger pinches are turned into scrolling.
/// </summary>
public class UIDraggableCameraNew : MonoBehaviour
{
	/// <summary>
	/// Scale value applied to the drag delta. Set X or Y to 0 in order to disallow dragging along that axis.
	/// </summary>
	public Vector2 scale = Vector2.one;
	public float scrollWheelFactor;

	/// <summary>
	/// Effect to apply when dragging.
	/// </summary>
	public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;

	/// <summary>
	/// Whether the drag operation will be started smoothly, or if the first delta will already be applied.
	/// </summary>
	public bool smoothDragStart = true;

	/// <summary>
	/// Momentum (only used when dragEffect is 'MomentumAndSpring').
	/// </summary>
	public float momentumAmount = 35f;

	Vector2 mMomentum = Vector2.zero;

	bool mPressed = false;
	public bool InputEnabled;
	bool mPinching = false;
	float mScroll = 0f;
	float mScrollMomentum = 0f;	
	Bounds mBounds;
	UIRoot mRoot;
	bool mDragStarted = false;

	public Vector2 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	void Start()
	{
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		// Makes this object receive UICamera events that hit no other collider, so drags on empty
		// map space reach Press and Drag.
		UICamera.fallThrough = gameObject;
	}

	/// <summary>
	/// Constrain the camera so that it stays within its bounds.
	/// Returns 'true' if the position was adjusted this way.
	/// </summary>
	public bool ConstrainToPoint (bool immediate)
	{
		return FENVIBEX.Common.CameraController.ConstrainToBounds(immediate);
	}

	/// <summary>
	/// Start or stop a drag when the touch is pressed or released.
	/// </summary>
	public void Press (bool isPressed)
	{
		if (!InputEnabled)
			return;

		// With no revealed tiles there is nothing to drag over, so presses are ignored and drag
		// state stays as it was.
		if (FENVIBEX.MoM.MoM_MapTileManager.GetRevealedTileCount() <= 0) {
			return;
		}

		if (isPressed) mDragStarted = false;

		mPressed = isPressed;

		if (isPressed)
		{
			// A new touch cancels any leftover glide and queued scroll so the camera stops under
			// the finger.
			mMomentum = Vector2.zero;
			mScroll = 0f;
			FENVIBEX.Common.CameraController.SetSpringEnable(false);
		}
		else if (dragEffect == UIDragObject.DragEffect.MomentumAndSpring)
		{
			ConstrainToPoint(false);
		}
	}

	/// <summary>
	/// Drag the camera by the delta.
	/// </summary>
	public void Drag (Vector2 delta)
	{
		if (mPinching || !InputEnabled)
			return;
		
		if (FENVIBEX.MoM.MoM_MapTileManager.GetRevealedTileCount() <= 0)
			return;
		
		if (FENVIBEX.MoM.MoM_Globals.IsShowingMessage)
			return;

		if (FENVIBEX.MoM.PuzzleViewController.IsVisible)
			return;

		// With smoothDragStart the first delta of each press is dropped, so a small jitter before
		// the real drag never moves the camera.
		if (smoothDragStart && !mDragStarted)
		{
			mDragStarted = true;
			return;
		}

		// Lets NGUI decide from the total drag distance whether release still counts as a click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

		if (mRoot != null) delta *= mRoot.pixelSizeAdjustment;

		Vector2 offset = Vector2.Scale(delta, -scale);
		FENVIBEX.Common.CameraController.Drag(offset);
		// Momentum eases toward the latest offset instead of jumping; e.g. with momentumAmount 35,
		// an offset of (10,0) from rest gives (0,0) lerped to (3.5,0) by 0.67, about (2.35,0).
		mMomentum = Vector2.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);

		// Without spring, hitting the bounds clears momentum and scroll so the camera does not
		// keep pushing against the edge.
		if (dragEffect != UIDragObject.DragEffect.MomentumAndSpring && ConstrainToPoint(true))
		{
			mMomentum = Vector2.zero;
			mScroll = 0f;
		}
	}

	/// <summary>
	/// Accumulate scroll input, which is applied to the camera over time.
	/// </summary>
	public void Scroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject))
		{
			// A change of direction drops the queued scroll so the camera reverses at once instead
			// of first cancelling old input. Zero counts as positive here.
			if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f;
			mScroll += delta * scrollWheelFactor;
		}
	}
		
	void Update()
	{
		float delta = RealTime.deltaTime;

		if (InputEnabled) 
		{
			mPinching = ProcessPinch();
			// Scroll is poured into a separate momentum value each frame while mScroll itself
			// springs back to 0.
			mScrollMomentum += mScroll;
			mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
			
			if (Mathf.Abs(mScrollMomentum) > 0.01f)
			{
				FENVIBEX.Common.CameraController.Scroll(NGUIMath.SpringLerp(mScrollMomentum, 0f, 20f, delta));
			}
			else
			{
				mScrollMomentum = 0f;
			}

			// Apply momentum
			if (mPressed && !mPinching)
			{
				FENVIBEX.Common.CameraController.SetSpringEnable(false);
			}
			else
			{
				if (mMomentum.magnitude > 0.01f )
				{
					FENVIBEX.Common.CameraController.Drag(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
					mScrollMomentum = NGUIMath.SpringLerp(mScrollMomentum, 0f, 20f, delta);
					// Returning skips the idle dampening below so momentum is not damped twice in
					// one frame.
					return;
				}
			}
		}
		else 
		{
			mScroll = 0;
		}
		// Runs when input is off, the finger is down or momentum is spent, so stale values still
		// decay.
		NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
		mScrollMomentum = NGUIMath.SpringLerp(mScrollMomentum, 0f, 20f, delta);
	}

	bool ProcessPinch()
	{
		int inputCount = UICamera.activeTouches.Count;
		
		// Any touch count but two is not a pinch; returning false lets single-finger drags
		// through.
		if (inputCount != 2)
			return false;
		
		UICamera.MouseOrTouch finger0 = UICamera.GetTouch(0);
		UICamera.MouseOrTouch finger1 = UICamera.GetTouch(1);
		
		if (finger0 == null || finger1 == null)
			return false;
		
		// Only fingers moving apart or together on both axes count as zoom; the distance change in
		// pixels is scaled by 0.001 into scroll.
		if (Mathf.Sign(finger0.delta.x) != Mathf.Sign(finger1.delta.x) &&
			Mathf.Sign(finger0.delta.y) != Mathf.Sign(finger1.delta.y)
			)
		{
			float dPrev = (finger1.pos - finger1.delta - (finger0.pos - finger0.delta)).magnitude;
			float dNew	= (finger1.pos - finger0.pos).magnitude;
			
			float d = dNew - dPrev;
			Scroll (d * 0.001f);
		}
		
		// Two touches always count as pinching, which blocks Drag even when no zoom is applied.
		return true;
	}
}
