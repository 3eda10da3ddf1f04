using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Loads the localization and sizes the labels' text; lives as long as the game runs.
	/// </summary>
	public class PersistantGameObject : SingletonBehaviour<PersistantGameObject>
	{
		const float kLargeTextScale = 1.25f;

		public static PersistantGameObject Instance { get { return s_instance as PersistantGameObject; } }

		/// <summary>
		/// Reads a StreamingAssets file of KEY=Value lines.
		/// </summary>
		public static Dictionary<string, string> LoadKeyValues(string path)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, path)))
			{
				int split = line.IndexOf('=');
				if (split > 0)
				{
					values[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
			return values;
		}

		/// <summary>
		/// Loads the language's main text and, when asked, tells every ILanguageChangedListener.
		/// </summary>
		public IEnumerator CoroutineLoadMainLocalization(string languageCode, bool notifyListeners)
		{
			Localization.Set(MenuOptions.GetNGUILanguageForCode(languageCode), LoadKeyValues("Localization/" + languageCode + ".txt"));

			if (notifyListeners)
			{
				foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
				{
					ILanguageChangedListener listener = behaviour as ILanguageChangedListener;
					if (listener != null)
					{
						listener.OnLanguageChanged(languageCode);
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Adds the scenario's text in the language.
		/// </summary>
		public IEnumerator CoroutineLoadScenarioLocalization(string scenarioKey, string languageCode)
		{
			Localization.Set(MenuOptions.GetNGUILanguageForCode(languageCode), LoadKeyValues("Scenarios/" + scenarioKey + "/" + languageCode + ".txt"));
			yield break;
		}

		/// <summary>
		/// Sizes every label's text from its default size: larger for the large text size.
		/// </summary>
		public void ContollerSetTextSize(string fontCode)
		{
			float scale = (fontCode == MenuOptions.s_AllFontCodes[1]) ? kLargeTextScale : 1f;
			foreach (UILabel label in FindObjectsOfType<UILabel>(true))
			{
				label.fontSize = Mathf.RoundToInt(label.defaultFontSize * scale);
			}
		}

		protected override void Initialize()
		{
			string languageCode = FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefLanguage, "en");
			StartCoroutine(CoroutineLoadMainLocalization(languageCode, false));
			Localization.language = MenuOptions.GetNGUILanguageForCode(languageCode);
			ContollerSetTextSize(FENVIBEXPlayerPrefs.GetString(MenuOptions.kPrefFont, null));
		}
	}
}
