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
			return Array.FindAll(AssetBundleManager.GetAllAssetBundles(), name => GetLanguageCode(name) == languageCode);
		}

		/// <summary>
		/// Loads the bundles; when asked, first unloads the other languages' bundles.
		/// </summary>
		public static void StartBackgroundDownloading(string[] assetBundleNames, bool unloadOtherLanguages)
		{
			if (unloadOtherLanguages)
			{
				foreach (string name in AssetBundleManager.GetAllAssetBundles())
				{
					if (Array.IndexOf(MenuOptions.s_AllLanguageCodes, GetLanguageCode(name)) >= 0 && Array.IndexOf(assetBundleNames, name) < 0)
					{
						AssetBundleManager.UnloadAssetBundle(name);
					}
				}
			}

			foreach (string name in assetBundleNames)
			{
				AssetBundleManager.LoadAssetBundle(name);
			}
		}

		/// <summary>
		/// The last path part of a bundle name, which is a language code for language bundles.
		/// </summary>
		static string GetLanguageCode(string assetBundleName)
		{
			return assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
		}

		protected override void Initialize()
		{
			AssetBundleManager.Initialize(Path.Combine(Application.streamingAssetsPath, "AssetBundles"));
		}
	}
}
