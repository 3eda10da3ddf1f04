using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// This component should be attached to the mini view prefab. This should be
	/// derived from to show the appropriate information for that item.
	/// </summary>
	public abstract class MiniViewBase : MonoBehaviour
	{
		public delegate void ViewClickedDelegate(MiniViewBase miniView);

		/// <summary>
		/// A callback to be called when this view is clicked.
		/// </summary>
		public event ViewClickedDelegate ViewClicked;

		public void OnMiniViewButtonClicked()
		{
			if (ViewClicked != null)
			{
				ViewClicked(this);
			}
		}
	}		// MiniViewBase class

	/// <summary>
	/// This component should be attached to the mini view prefab. This should be
	/// derived from to show the appropriate information for that item.
	/// </summary>
	public abstract class MiniViewBase<T> : MiniViewBase
	{
		#region Public properties
		/// <summary>
		/// The data object represented by this view.
		/// </summary>
		public T Model
		{
			get
			{
				return _model;
			}
			set
			{
				// Null-checked first so Equals is never called on a null model; setting null again
				// on a null model still reloads.
				if (_model == null)
				{
					_model = value;
					LoadModel();
				}
				else if (_model.Equals(value) == false)
				{
					_model = value;
					LoadModel();
				}
			}
		}
		#endregion Public properties

		#region Protected member variables
		/// <summary>
		/// The data object represented by this view.
		/// </summary>
		protected T _model;
		#endregion Protected member variables


		#region Protected abstract methods
		/// <summary>
		/// This method should be overridden by child classes to populate the
		/// UI from the data model.
		/// </summary>
		protected abstract void LoadModel();
		#endregion Protected abstract methods

	}		// MiniViewBase class
}	// FENVIBEX.Common namespace
