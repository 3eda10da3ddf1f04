using UnityEngine;

namespace FENVIBEX.Common
{
	public class GameViewHighlight : MonoBehaviour
	{
		#region Delegate types
		public delegate void ResetFinishedDelegate();
		#endregion	// Delegate types

		#region Editor properties
		public SpriteRenderer	HighlightRenderer;		
		public int				BorderSizePixels = 5;	// How large of a border to add to the highlight

		[SerializeField]
		private TweenAlpha 		_tweenAlpha;
		#endregion	// Editor properties

		#region Private variables
		int				_originalSortingLayerID;
		int				_originalSortingOrder;
		#endregion	// Private variables

		#region Mono methods
		void Awake()
		{
			// Cache off the original ordering so we can put it back when resetting...
			_originalSortingLayerID = HighlightRenderer.sortingLayerID;
			_originalSortingOrder = HighlightRenderer.sortingOrder;
		}
		#endregion	// Mono methods

		#region Public methods

		public void SetSortingLayer(string layerName, int sortingOrder) 
		{
			// An empty layer name leaves both the layer and order unchanged.
			if (!string.IsNullOrEmpty(layerName)) 
			{
				HighlightRenderer.sortingLayerName = layerName;
				HighlightRenderer.sortingOrder = sortingOrder;
			}
		}

		public void InitializeHighlight(Sprite spriteShape, Color highlightColor)
		{
			HighlightRenderer.sprite = spriteShape;
			HighlightRenderer.color = highlightColor;
			float actualWidth = spriteShape.rect.width;
			float actualHeight = spriteShape.rect.height;
			// Grows the highlight by BorderSizePixels over the sprite size; e.g. a 100 px wide
			// sprite with a border of 5 scales to 1.05. A zero-size sprite divides by zero.
			transform.localScale = new Vector3((actualWidth + BorderSizePixels) / actualWidth, (actualHeight + BorderSizePixels) / actualHeight, 1);	

			if (_tweenAlpha != null)
			{
				FENVIBEXTools.ResetPlayForward(_tweenAlpha);
			}
		}

		/// Reset the highlight's values back to default...
		public void Reset(bool tweenOut, ResetFinishedDelegate resetCallBack)
		{
			StartCoroutine(CoroutineResetHighlight(tweenOut, resetCallBack));
		}

		#endregion	// Public methods

		#region Private methods
		private System.Collections.IEnumerator CoroutineResetHighlight(bool tweenOut, ResetFinishedDelegate resetCallBack)
		{
			// Tween the highlight out...
			// Immediately tween out the alpha for the highlight
			if (_tweenAlpha != null && tweenOut)
			{
				// Starts from full alpha so the reverse tween visibly fades out.
				_tweenAlpha.value = 1;
				// Reset waits here until the fade completes before clearing the sprite.
				yield return StartCoroutine(FENVIBEXTools.CoroutinePlayReverse(_tweenAlpha));
			}

			// Now reset the values...
			HighlightRenderer.sprite = null;
			HighlightRenderer.color = Color.black;
			HighlightRenderer.sortingLayerID = _originalSortingLayerID;
			HighlightRenderer.sortingOrder = _originalSortingOrder;
			// Return the highlight back to its default size...
			transform.localScale = Vector3.one;

			// If a callback was assigned, let listeners know that we've completed...
			if (resetCallBack != null)
			{
				// Runs only after the fade, so callers can safely reuse the highlight.
				resetCallBack();
			}
		}
		#endregion	// Private methods		
	}
}
