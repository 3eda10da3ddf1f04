// Stand-in for the Unity host: runs frames at a fixed step (Awake, Start, Update, coroutines),
// and gives the example and tests what a scene file and the player would: serialized fields,
// resources, and a record of what was heard, logged, quit or loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float kFrameStep = 0.02f;
		const BindingFlags kMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static readonly List<string> Heard = new List<string>();
		public static readonly List<string> Logged = new List<string>();
		public static bool QuitRequested;
		public static string SceneRequested;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Object>> s_resources = new List<KeyValuePair<string, Object>>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Destroys every object and starts the clock, prefs and records afresh.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.Where(go => go.transform.parent == null).ToList())
			{
				Object.Destroy(go);
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_resources.Clear();
			Heard.Clear();
			Logged.Clear();
			QuitRequested = false;
			SceneRequested = null;
			Time.frameCount = 0;
			PlayerPrefs.DeleteAll();
			Localization.Reset();
			UICamera.Reset();
			if (Application.persistentDataPath != null)
			{
				Directory.Delete(Application.persistentDataPath, true);
			}
			Application.persistentDataPath = Directory.CreateTempSubdirectory("persistent").FullName;
		}

		public static void Frame()
		{
			++Time.frameCount;
			List<MonoBehaviour> behaviours = s_objects.SelectMany(go => go._components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b._started && Runs(b)))
			{
				behaviour._started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b._started && Runs(b)))
			{
				Send(behaviour, "Update");
			}
			foreach (Coroutine coroutine in s_coroutines.ToList())
			{
				if (!coroutine.done && coroutine.Ready)
				{
					coroutine.Step();
				}
			}
			s_coroutines.RemoveAll(coroutine => coroutine.done);
		}

		/// <summary>
		/// Runs the frames of that many seconds, or until the application quits.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int frames = Mathf.RoundToInt(seconds / kFrameStep); frames > 0 && !QuitRequested; --frames)
			{
				Frame();
			}
		}

		/// <summary>
		/// Sets a field, public or not, as a scene file does.
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			Type type = target.GetType();
			while (type.GetField(field, kMembers) == null)
			{
				type = type.BaseType;
			}
			type.GetField(field, kMembers).SetValue(target, value);
		}

		/// <summary>
		/// Makes the asset loadable with Resources.Load at the path.
		/// </summary>
		public static void Register(string path, Object asset) => s_resources.Add(new KeyValuePair<string, Object>(path, asset));

		static bool Runs(MonoBehaviour behaviour) => !behaviour._destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine coroutine in s_coroutines.Where(c => match(c)))
			{
				coroutine.done = true;
			}
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (!wasActive && go.activeInHierarchy)
			{
				Awaken(go);
			}
			else if (wasActive && !go.activeInHierarchy)
			{
				StopCoroutines(coroutine => !coroutine.owner.gameObject.activeInHierarchy);
			}
		}

		internal static void Awaken(GameObject go)
		{
			foreach (Component component in go.Tree(false).ToList())
			{
				if (component.gameObject.activeInHierarchy)
				{
					Awake(component);
				}
			}
		}

		internal static void Awake(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !behaviour._awoken)
			{
				behaviour._awoken = true;
				Send(behaviour, "Awake");
			}
		}

		/// <summary>
		/// Calls the message method, public or not, of the most derived type that has one.
		/// </summary>
		internal static void Send(Component target, string message)
		{
			MethodInfo method;
			if (!s_messages.TryGetValue((target.GetType(), message), out method))
			{
				for (Type type = target.GetType(); method == null && type != typeof(Object); type = type.BaseType)
				{
					method = type.GetMethod(message, kMembers, null, Type.EmptyTypes, null);
				}
				s_messages[(target.GetType(), message)] = method;
			}
			IEnumerator routine = method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
			if (routine != null)
			{
				((MonoBehaviour)target).StartCoroutine(routine);
			}
		}

		/// <summary>
		/// Points a clone's references to objects of the cloned tree at their clones.
		/// </summary>
		internal static void Remap(Component clone, Dictionary<Object, Object> clones)
		{
			for (Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(kMembers))
				{
					object value = field.GetValue(clone);
					Object copy;
					if (value is Object && clones.TryGetValue((Object)value, out copy))
					{
						field.SetValue(clone, copy);
					}
					else if (value is List<EventDelegate>)
					{
						field.SetValue(clone, new List<EventDelegate>((List<EventDelegate>)value));
					}
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
		object _waitFor;
		int _frame;
		float _resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_routines.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (_waitFor is Coroutine)
				{
					return ((Coroutine)_waitFor).done;
				}
				return (_waitFor is WaitForSeconds) ? Time.time >= _resumeTime - 0.0001f : Time.frameCount > _frame;
			}
		}

		/// <summary>
		/// Runs the body to its next yield; an IEnumerator yielded runs nested.
		/// </summary>
		internal void Step()
		{
			while (_routines.Count > 0 && !done)
			{
				IEnumerator routine = _routines.Peek();
				if (!routine.MoveNext())
				{
					_routines.Pop();
				}
				else if (routine.Current is IEnumerator)
				{
					_routines.Push((IEnumerator)routine.Current);
				}
				else
				{
					_waitFor = routine.Current;
					_frame = Time.frameCount;
					WaitForSeconds wait = _waitFor as WaitForSeconds;
					_resumeTime = Time.time + ((wait != null) ? wait.seconds : 0f);
					return;
				}
			}
			done = true;
		}
	}
}
