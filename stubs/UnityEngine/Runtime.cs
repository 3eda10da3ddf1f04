// Stand-in for the Unity engine's runtime services and state-only components (UnityEngine):
// time, logging, prefs in memory, resources, application, scenes, audio, sprites and the like.
// Nothing is drawn and no sound goes out; what would play is recorded in Engine.Heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type requiredType;

		public RequireComponent(Type requiredType)
		{
			this.requiredType = requiredType;
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		/// <summary>
		/// deltaTime is always Engine.kFrameStep in this stub, whereas Unity reports the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime => Engine.kFrameStep;
		public static float time => frameCount * Engine.kFrameStep;
		/// <summary>
		/// This equals the simulated frame time here, unlike Unity, where it is real time since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Engine.Logged.Add(message.ToString());
			Console.WriteLine("Warning: " + message);
		}

		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
	}

	public static class Application
	{
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string persistentDataPath { get; set; }

		/// <summary>
		/// This only sets Engine.QuitRequested and the process keeps running, whereas Unity closes
		/// the running player.
		/// </summary>
		public static void Quit() => Engine.QuitRequested = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept only in memory and never written to disk, whereas Unity's PlayerPrefs
		/// persist between runs.
		/// </summary>
		static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) => s_prefs.ContainsKey(key) ? (int)s_prefs[key] : defaultValue;
		public static string GetString(string key, string defaultValue) => s_prefs.ContainsKey(key) ? (string)s_prefs[key] : defaultValue;
		public static void SetInt(string key, int value) => s_prefs[key] = value;
		public static void SetString(string key, string value) => s_prefs[key] = value;
		public static void DeleteAll() => s_prefs.Clear();
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Engine.s_resources.Where(resource => resource.Key == path).Select(resource => resource.Value).OfType<T>().FirstOrDefault();
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying)
			{
				Engine.Heard.Add(clip.name);
			}
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip oneShot) => Engine.Heard.Add(oneShot.name);
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Sprite : Object
	{
		public Rect rect;
	}

	public class SpriteRenderer : Component
	{
		static readonly List<string> s_sortingLayers = new List<string> { "Default" };

		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
		public int sortingLayerID;

		public string sortingLayerName
		{
			get { return s_sortingLayers[sortingLayerID]; }
			set
			{
				if (!s_sortingLayers.Contains(value))
				{
					s_sortingLayers.Add(value);
				}
				sortingLayerID = s_sortingLayers.IndexOf(value);
			}
		}
	}

	public class Animator : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public int particleCount;

		public void Stop() => isPlaying = false;
		public void Clear() => particleCount = 0;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.SceneRequested = sceneName;
	}
}
