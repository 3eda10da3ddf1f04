using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// This component should be attached to the UI Button prefab. This
	/// will tell the game view manager when it is clicked, and also
	/// gives access to the labels within it.
	/// </summary>
	[RequireComponent(typeof(UIEventTrigger))]
	public class GameViewButton : MonoBehaviour
	{
		#region Editor properties
		public delegate void ClickedDelegate(GameViewButton button);

		/// <summary>
		/// The event triggered when this button is clicked
		/// </summary>
		public event ClickedDelegate Clicked;

		public float ClickDelay;
		#endregion Editor properties

		#region Implementation
		UIEventTrigger		_eventTrigger;
		LocalizedTextNGUI	_localizedButtonText;
		bool				_initialized;

		TweenAlpha			_tweenAlpha;
		float _lastClickTime;
		#endregion Implementation

		#region MonoBehavior methods
		void Awake()
		{
			Initialize();
		}

		void Start()
		{
			Register();
		}
			
		void OnDestroy()
		{
			Unregister();
		}
		#endregion MonoBehavior methods

		#region Public methods
		public void SetVisible(bool isVisible, bool tween)
		{
			if (!tween)
			{
				gameObject.SetActive(isVisible);

				if (_tweenAlpha != null)
				{
					// Full visibility here is alpha 0.2, matching the tween's target value.
					_tweenAlpha.value = isVisible ? 0.2f : 0f;
				}
			}
			else
			{
				// Added on first tweened use; later instant calls then set the value directly.
				_tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(gameObject);
				_tweenAlpha.duration = 0.5f;
				_tweenAlpha.from = 0f;
				_tweenAlpha.to = 0.2f;

				if (isVisible)
				{
					FENVIBEXTools.ResetPlayForward(_tweenAlpha);
				}
				else
				{
					FENVIBEXTools.ResetPlayReverse(_tweenAlpha);
				}
			}
		}

		public void SetLocalization(LocalizationPacket labelLocalization)
		{
			if (!_initialized)
			{
				Initialize();
			}

			if (_localizedButtonText != null)
			{
				_localizedButtonText.UpdateLocalization(labelLocalization);
			}
		}

		#endregion Public methods

		#region Private methods

		// Register to be notified when we click the button...
		private void Register()
		{
			// Unregister clears every onClick entry, not only this one, so repeated registration
			// never stacks callbacks.
			Unregister();

			_eventTrigger.onClick.Add(new EventDelegate(OnButtonClicked));
		}

		// Win the war on redundant callbacks...
		private void Unregister()
		{
			_eventTrigger.onClick.Clear();
		}

		private void OnButtonClicked()
		{
			if (Clicked != null)
			{
				// Real time is used so the debounce still works while game time is paused or
				// scaled.
				float time = Time.realtimeSinceStartup;
				// Clicks inside ClickDelay seconds of the last accepted click are dropped; with a
				// delay of 0 all pass.
				if (time - _lastClickTime < ClickDelay)
				{
					return;
				}
				// Only accepted clicks restart the delay window.
				_lastClickTime = time;

				Clicked(this);
			}
		}

		private void Initialize()
		{
			_eventTrigger = GetComponent<UIEventTrigger>();
			// Includes inactive children so text is found even on hidden buttons.
			_localizedButtonText = GetComponentInChildren<LocalizedTextNGUI>(true);

			_initialized = true;
		}
		#endregion Private methods
	}
}
