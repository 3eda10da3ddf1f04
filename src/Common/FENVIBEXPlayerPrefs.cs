/*
 * Wraps Unity's PlayerPrefs. Booleans are stored as the int 1 or 0, and any stored nonzero value
 * reads back as true. Strings pass straight through.
 */
using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Player prefs with booleans stored as 1 or 0.
	/// </summary>
	public static class FENVIBEXPlayerPrefs
	{
		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
