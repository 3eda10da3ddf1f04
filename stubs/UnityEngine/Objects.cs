// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// with only the members that the project's scripts call. Engine runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		/// <summary>
		/// Each object keeps its own name here, so a component's name is not its game object's,
		/// unlike Unity, where they are shared.
		/// </summary>
		public string name { get; set; }

		// Like the engine's objects, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = (object)a == null || a._destroyed;
			bool bIsNull = (object)b == null || b._destroyed;
			return (aIsNull || bIsNull) ? (aIsNull && bIsNull) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Equality is by reference only, so a destroyed object does not equal null through Equals
		/// here, unlike Unity's Equals.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		/// <summary>
		/// Clones the object's whole game object tree; references inside the tree point at the clones.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject copy = source.Clone(clones);
			foreach (Component component in clones.Values.OfType<Component>())
			{
				Engine.Remap(component, clones);
			}
			Engine.Awaken(copy);
			return clones[original];
		}

		/// <summary>
		/// Destruction happens at once here; Unity defers it to the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform._children.ToList())
				{
					Destroy(child.gameObject);
				}
				foreach (Component component in go._components.ToList())
				{
					Destroy(component);
				}
				go.transform.SetParent(null);
				Engine.s_objects.Remove(go);
			}
			else
			{
				Component component = (Component)obj;
				component.gameObject._components.Remove(component);
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.StopAllCoroutines();
					if (behaviour._awoken)
					{
						Engine.Send(behaviour, "OnDestroy");
					}
				}
			}
			obj._destroyed = true;
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			// Only components are searched, so asking for GameObject finds nothing, whereas Unity
			// returns the active game objects.
			return Engine.s_objects.Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go._components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		bool _activeSelf = true;

		public Transform transform { get; }
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			Engine.s_objects.Add(this);
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			Engine.ActivationChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(require.requiredType) == null)
				{
					AddComponent(require.requiredType);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			_components.Add(component);
			if (activeInHierarchy)
			{
				Engine.Awake(component);
			}
			return component;
		}

		public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().FirstOrDefault();

		/// <summary>
		/// Components of this object and its children, depth first.
		/// </summary>
		internal IEnumerable<Component> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return Enumerable.Empty<Component>();
			}
			return _components.Concat(transform._children.SelectMany(child => child.gameObject.Tree(includeInactive)));
		}

		internal GameObject Clone(Dictionary<Object, Object> clones)
		{
			GameObject copy = new GameObject(name) { _activeSelf = _activeSelf };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			clones[this] = copy;
			clones[transform] = copy.transform;
			foreach (Component component in _components.Skip(1))
			{
				Component clone = component.Copy();
				clone.gameObject = copy;
				copy._components.Add(clone);
				clones[component] = clone;
			}
			foreach (Transform child in transform._children)
			{
				child.gameObject.Clone(clones).transform.SetParent(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

		internal Component Copy()
		{
			Component copy = (Component)MemberwiseClone();
			MonoBehaviour behaviour = copy as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour._awoken = behaviour._started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(coroutine => coroutine.owner == this);
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> _children = new List<Transform>();

		public Transform parent { get; private set; }
		/// <summary>
		/// Position is stored as set and does not follow the parent, whereas in Unity it is the
		/// world position and moving a parent moves its children.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

		public void SetParent(Transform newParent)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parent != null)
			{
				parent._children.Remove(this);
			}
			parent = newParent;
			if (newParent != null)
			{
				newParent._children.Add(this);
			}
			Engine.ActivationChanged(gameObject, wasActive);
		}
	}
}
