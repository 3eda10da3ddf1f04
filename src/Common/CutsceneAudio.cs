using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// This script should be attached to the Cutscene Controller's
	/// AudioSource object. The cutscene controller will then call
	/// the following functions to set up audio for each cutscene.
	/// </summary>
	public class CutsceneAudio : MonoBehaviour
	{
		/// <summary>
		/// Fetched lazily since the controller may call in before Start.
		/// </summary>
		private AudioSource _audioSource;
		private bool _isPlaying;
		private bool _isInitialized;

		// Public properties...
		public bool IsPlaying { get { return _isPlaying; } }

		private void Start()
		{
			if (!_isInitialized)
			{
				Initialize();
			}
		}

		private void OnDestroy()
		{
			Unload();
		}

		public void Stop()
		{
			if (!_isInitialized)
			{
				Initialize();
			}

			if (_audioSource != null)
			{
				_audioSource.Stop();
			}
			_isPlaying = false;
		}

		public void LoadCutsceneAudio(AudioClip clip)
		{
			if (!_isInitialized)
			{
				Initialize();
			}

			if (_audioSource != null)
			{
				_audioSource.clip = clip;
			}
		}

		public void Play()
		{
			if (!_isInitialized)
			{
				Initialize();
			}

			if (_audioSource != null)
			{
				_audioSource.Play();
			}
			// Set even with no AudioSource, so IsPlaying reflects the request, not actual sound.
			_isPlaying = true;
		}

		public void Unload()
		{
			if (_audioSource != null)
			{
				// Only the clip reference is cleared; the source keeps its other settings and the
				// playing flag is left alone.
				_audioSource.clip = null;
			}
		}

		private void Initialize()
		{
			if (_isInitialized)
			{
				return;
			}

			_audioSource = GetComponent<AudioSource>();

			_isInitialized = true;
		}
	}
}
