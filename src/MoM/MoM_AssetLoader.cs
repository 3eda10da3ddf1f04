using System;
using System.IO;
using AssetBundles;
using FENVIBEX.Common;
using UnityEngine;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// Sets up the asset bundle manager on the shipped bundles and loads language bundles in the
	/// background.
	/// </summary>
	public class MoM_AssetLoader : SingletonBehaviour<MoM_AssetLoader>
	{
		public static bool IsInitialized { get { return s_instance != null; } }

		/// <summary>
		/// The bundles whose last path part is the language code, or null before set-up.
		/// </summary>
		public static string[] GetAllLanguageSpecificAssetBundleNames(string languageCode)
		{
			if (!IsInitialized)
			{
				return null;
			}
			return Array.FindAll(AssetBundleManager.GetAllAssetBundles(), name => name.Substring(name.LastIndexOf('/') + 1) == languageCode);
		}

		/// <summary>
		/// Loads the bundles; when asked, first unloads the other languages' bundles.
		/// </summary>
		public static void StartBackgroundDownloading(string[] assetBundleNames, bool unloadOtherLanguages)
		{
			if (unloadOtherLanguages)
			{
				foreach (string languageCode in MenuOptions.s_AllLanguageCodes)
				{
					foreach (string name in GetAllLanguageSpecificAssetBundleNames(languageCode))
					{
						if (Array.IndexOf(assetBundleNames, name) < 0)
						{
							AssetBundleManager.UnloadAssetBundle(name);
						}
					}
				}
			}

			foreach (string name in assetBundleNames)
			{
				AssetBundleManager.LoadAssetBundle(name);
			}
		}

		protected override void Initialize()
		{
			AssetBundleManager.Initialize(Path.Combine(Application.streamingAssetsPath, "AssetBundles"));
		}
	}
}
