/*
 * Generic singleton base for a menu panel that builds mini view items from a prefab into a grid
 * and shows, hides or toggles the panel. Static Show, Hide and ToggleVisibility route to the
 * instance in _instance, which Initialize sets; subclasses override the Impl methods, IsTweening
 * and the selection hooks. Visibility changes are reported through VisibilityChanged. Items made
 * by CreateNewView are tracked in _items, and RemoveView takes them out, unsubscribes and destroys
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace FENVIBEX.Common
{
	/// <summary>
	/// This script should be attached to the Character menu panel. This handles
	/// taking character info and creating the mini view objects for each. It also
	/// allows the showing and hiding of the character menu panel.
	/// </summary>
	public class MenuViewManager<T> : SingletonBehaviour<MenuViewManager<T>>
	{
		public delegate void VisibilityChangedDelegate(bool visibility);
		/// <summary>
		/// Called when this panel becomes visible or is hidden.
		/// </summary>
		public event VisibilityChangedDelegate VisibilityChanged;


		/// <summary>
		/// Set only by Initialize, so the static calls do nothing until an instance has
		/// initialized.
		/// </summary>
		protected static MenuViewManager<T> _instance;

		// Editor properties
		[SerializeField]
		GameObject	_prefabItemView;
		[SerializeField]
		protected UI2DSprite _largeItemView;
		[SerializeField] 
		protected LocalizedTextNGUI _itemName;

		[SerializeField]
		GameViewButton	_buttonUnselect;
		[SerializeField]
		UIGrid	_grid;

		// Implementation


		List<MiniViewBase> _items;
		bool _isInitialized = false;

		public static void ToggleVisibility()
		{
			if (MenuViewManager<T>._instance != null)
			{
				MenuViewManager<T>._instance.ImplToggleVisibility();
			}
		}

		public static void Show()
		{
			if (MenuViewManager<T>._instance != null)
			{
				// Show is ignored while already visible or tweening forward; since IsVisible also
				// counts tweens in both directions, a panel tweening out is treated as visible
				// here.
				if (MenuViewManager<T>.IsVisible || MenuViewManager<T>._instance.IsTweening(true))
				{
					return;
				}

				MenuViewManager<T>._instance.ImplShow();
				if (MenuViewManager<T>._instance._grid != null)
				{
					MenuViewManager<T>._instance._grid.Reposition();
				}
			}
		}

		public static void Hide()
		{
			if (MenuViewManager<T>._instance != null)
			{
				// Hide returns if the panel is not visible or is already tweening out.
				if (!MenuViewManager<T>.IsVisible || MenuViewManager<T>._instance.IsTweening(false))
				{
					return;
				}

				MenuViewManager<T>._instance.ImplHide();
				if (MenuViewManager<T>._instance._grid != null)
				{
					MenuViewManager<T>._instance._grid.Reposition();
				}
			}
		}

		public static bool IsVisible
		{
			get
			{
				// Active in hierarchy or mid-tween in either direction counts as visible; with the
				// base IsTweening returning false, this reduces to activeInHierarchy.
				return (MenuViewManager<T>._instance != null) ? (MenuViewManager<T>._instance.gameObject.activeInHierarchy || MenuViewManager<T>._instance.IsTweening(true) || MenuViewManager<T>._instance.IsTweening(false)) : false;
			}
		}

		protected virtual bool IsTweening(bool forward)
		{
			return false;
		}

		protected virtual void ImplShow()
		{
			gameObject.SetActive(true);

			SignalVisibilityChanged(true);

		}

		protected virtual void ImplHide()
		{
			gameObject.SetActive(false);

			SignalVisibilityChanged(false);

		}

		protected virtual void ImplToggleVisibility()
		{
			// Checks activeInHierarchy directly and skips the tween guards that Show and Hide
			// apply.
			if (gameObject.activeInHierarchy)
			{
				ImplHide();
			}
			else
			{
				ImplShow();
			}				
		}

		protected K CreateNewView<K>()
			where K : MiniViewBase
		{
			// Initializes on demand so _items exists even when a view is made before Initialize
			// runs.
			if (!_isInitialized)
			{
				Initialize();
			}

			if (_prefabItemView == null)
			{
				Debug.LogWarning("No item prefab for this view manager");
				return null;
			}

			if (_grid == null)
			{
				Debug.LogWarning("No grid on this view manager");
				return null;
			}

			GameObject go = Instantiate(_prefabItemView);
			K newItemView = go.GetComponent<K>();
			if (newItemView == null)
			{
				Debug.LogWarningFormat("Game object doesn't have {0} component!", typeof(K));
				Destroy(go);
				return null;
			}

			// Removing before adding keeps one subscription per view.
			newItemView.ViewClicked -= OnMiniViewClicked;
			newItemView.ViewClicked += OnMiniViewClicked;

			_grid.AddChild(newItemView.transform);
			_items.Add(newItemView);

			// Scale is reset to one after the view is added to the grid.
			newItemView.transform.localScale = Vector3.one;

			return newItemView;
		}

		protected void RemoveView(MiniViewBase view)
		{
			if (view == null)
			{
				return;
			}

			if (_items != null)
			{
				_items.Remove(view);
			}

			if (_grid != null)
			{
				_grid.RemoveChild(view.transform);
			}

			view.ViewClicked -= OnMiniViewClicked;
			// Destroys the whole GameObject, so the view must not be used after this call.
			GameObject.Destroy(view.gameObject);
		}

		protected MiniViewBase FindView(Predicate<MiniViewBase> filter)
		{
			if (_items == null)
			{
				return null;
			}
			return _items.Find(filter);
		}

		protected void SignalVisibilityChanged(bool isVisible)
		{
			if (VisibilityChanged != null)
			{
				VisibilityChanged(isVisible);
			}
		}

		protected override void Initialize()
		{
			if (_isInitialized)
			{
				return;
			}

			_instance = this;

			if (_buttonUnselect != null)
			{
				_buttonUnselect.Clicked -= OnUnselectButtonClicked;
				_buttonUnselect.Clicked += OnUnselectButtonClicked;
			}

			// The capacity of 32 only presizes the list; it grows past that as needed.
			_items = new List<MiniViewBase>(32);
			_isInitialized = true;
			// The panel starts hidden, and the first Show activates it.
			gameObject.SetActive(false);
		}

		protected override void Shutdown()
		{            	            			
			if (_buttonUnselect != null)
			{
				_buttonUnselect.Clicked -= OnUnselectButtonClicked;
			}

			if (_prefabItemView != null)
			{
				_prefabItemView = null;
			}
			base.Shutdown();
		}

		protected virtual void OnMiniViewClicked(MiniViewBase miniView)
		{
			
		}

		protected virtual void SelectMiniView(MiniViewBase miniView, bool tween = true)
		{
			
		}
		
		protected virtual void UnselectSelection()
		{
			
		}

		protected virtual void OnUnselectButtonClicked(GameViewButton button)
		{
			
		}
		
		protected static PopupStyle GetStyle()
		{
			return new PopupStyle();
		}
		
		protected static PopupPlacement GetPlacement()
		{
			return new PopupPlacement(false, PopupPlacement.PopupCenterOn.Center, Vector3.zero);
		}
}
}	// namespace FENVIBEX
