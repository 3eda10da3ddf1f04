// Replacement for the NGUI interface kit: widgets, tweens, buttons, toggles, popups, grid, input
// and localization, with only the members that the project's scripts call, doing their work on
// plain state; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget
{
	public string text;
	public int fontSize = 20;
	public int defaultFontSize = 20;
}

public class UISprite : UIWidget
{
}

public class UI2DSprite : UIWidget
{
}

public class UIPanel : UIRect
{
	public float width = 1280f;
	public float height = 720f;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback _callback;

	public EventDelegate(Callback callback)
	{
		_callback = callback;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate eventDelegate in list.ToList())
		{
			eventDelegate._callback();
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool _value;

	/// <summary>
	/// Fires onChange when the value changes.
	/// </summary>
	public bool value
	{
		get { return _value; }
		set
		{
			if (_value != value)
			{
				_value = value;
				EventDelegate.Execute(onChange);
			}
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool isOpen;
	string _value;

	/// <summary>
	/// The selected item; fires onChange when it changes.
	/// </summary>
	public virtual string value
	{
		get { return _value; }
		set
		{
			if (_value != value)
			{
				_value = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	public object data => itemData.ElementAtOrDefault(items.IndexOf(_value));
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void AddChild(Transform child)
	{
		child.SetParent(transform);
		Reposition();
	}

	public bool RemoveChild(Transform child)
	{
		if (child.parent != transform)
		{
			return false;
		}
		child.SetParent(null);
		Reposition();
		return true;
	}

	/// <summary>
	/// Lays the children out in a row of cells.
	/// </summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).position = transform.position + new Vector3(cellWidth * i, 0f, 0f);
		}
	}
}

/// <summary>
/// Moves its factor from 0 to 1 (forward) or back over duration seconds while enabled, and
/// disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float _factor;
	bool _forward = true;

	public float tweenFactor
	{
		get { return _factor; }
		set
		{
			_factor = Mathf.Clamp01(value);
			OnUpdate(_factor);
		}
	}

	public void PlayForward()
	{
		_forward = true;
		enabled = true;
	}

	public void PlayReverse()
	{
		_forward = false;
		enabled = true;
	}

	public void ResetToBeginning() => tweenFactor = 0f;

	void Update()
	{
		float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
		tweenFactor += _forward ? step : -step;
		if (_factor == (_forward ? 1f : 0f))
		{
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float _value = 1f;

	/// <summary>
	/// The alpha, kept on the object's UIRect when it has one.
	/// </summary>
	public float value
	{
		get { return _value; }
		set
		{
			_value = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor) => value = Mathf.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) => transform.position = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = Object.Instantiate(prefab);
		child.transform.SetParent(parent.transform);
		return child;
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform parent = go.transform; parent != null; parent = parent.parent)
		{
			T component = parent.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
}

public static class NGUIMath
{
	/// <summary>
	/// Moves from toward to, the more the stronger the spring and the longer the time.
	/// </summary>
	public static float SpringLerp(float from, float to, float strength, float deltaTime) => Mathf.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));

	/// <summary>
	/// Damps the velocity and returns the distance it covers meanwhile.
	/// </summary>
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		float kept = Mathf.Exp(-strength * deltaTime);
		Vector2 covered = velocity * (1f - kept);
		velocity = velocity * kept;
		return covered;
	}
}

public static class RealTime
{
	public static float deltaTime => Time.deltaTime;
}

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}
}

/// <summary>
/// The touch input the host feeds in.
/// </summary>
public static class UICamera
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static readonly List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();

	public static MouseOrTouch GetTouch(int index) => activeTouches.ElementAtOrDefault(index);

	internal static void Reset()
	{
		fallThrough = null;
		currentTouch = new MouseOrTouch();
		activeTouches.Clear();
	}
}

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;

	/// <summary>
	/// Sends OnLocalize to everything under every UIRoot, hidden or not.
	/// </summary>
	public static void LocalizeAllLabels()
	{
		foreach (UIRoot root in Object.FindObjectsOfType<UIRoot>())
		{
			foreach (Component component in root.gameObject.Tree(true).ToList())
			{
				Engine.Send(component, "OnLocalize");
			}
		}
	}

	/// <summary>
	/// No textures are drawn here, so there are none to swap.
	/// </summary>
	public static void LocalizeAllTextures(string languageCode)
	{
	}
}

public static class Localization
{
	static readonly Dictionary<string, Dictionary<string, string>> s_languages = new Dictionary<string, Dictionary<string, string>>();

	public static string language { get; set; } = "English";

	/// <summary>
	/// The text for the key in the current language, else the key.
	/// </summary>
	public static string Get(string key)
	{
		Dictionary<string, string> texts;
		string text;
		return (key != null && s_languages.TryGetValue(language, out texts) && texts.TryGetValue(key, out text)) ? text : key;
	}

	/// <summary>
	/// Adds the texts to the language, over any it has under the same keys.
	/// </summary>
	public static void Set(string languageName, Dictionary<string, string> texts)
	{
		if (!s_languages.ContainsKey(languageName))
		{
			s_languages[languageName] = new Dictionary<string, string>();
		}
		foreach (KeyValuePair<string, string> text in texts)
		{
			s_languages[languageName][text.Key] = text.Value;
		}
	}

	internal static void Reset()
	{
		s_languages.Clear();
		language = "English";
	}
}
