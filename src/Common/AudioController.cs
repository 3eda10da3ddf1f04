using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Plays sound effects on one source and the background loop on another.
	/// </summary>
	public class AudioController : SingletonBehaviour<AudioController>
	{
		#region Editor properties
		[SerializeField]
		AudioSource		_effectsSource;
		[SerializeField]
		AudioSource		_backgroundSource;
		[SerializeField]
		AudioClip[]		_soundClips;	// Indexed by SoundID
		[SerializeField]
		AudioClip[]		_loopClips;		// Indexed by LoopID
		#endregion Editor properties

		static AudioController Instance { get { return s_instance as AudioController; } }

		/// <summary>
		/// Plays the sound once, unless sound effects are turned off.
		/// </summary>
		public static void PlaySound(SoundID sound)
		{
			if (Instance != null && FENVIBEXPlayerPrefs.GetBool(MenuOptions.kPrefSoundFX, true))
			{
				Instance._effectsSource.PlayOneShot(Instance._soundClips[(int)sound]);
			}
		}

		public static void PlayAmbient(LoopID ambient, bool loop)
		{
			if (Instance != null)
			{
				Instance._backgroundSource.clip = Instance._loopClips[(int)ambient];
				Instance._backgroundSource.loop = loop;
				Instance._backgroundSource.Play();
			}
		}

		public static void SetBGVolume(float volume)
		{
			if (Instance != null)
			{
				Instance._backgroundSource.volume = volume;
			}
		}

		protected override void Initialize()
		{
		}
	}
}
