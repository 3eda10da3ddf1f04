// Replacement for the asset bundle manager and its download server: a bundle is a folder under
// the folder it is set up on, an asset a file in it named after the asset. A load takes a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager : MonoBehaviour
	{
		static string s_folder;
		static readonly HashSet<string> s_loaded = new HashSet<string>();
		static readonly HashSet<string> s_loading = new HashSet<string>();

		public static bool IsBusy => s_loading.Count > 0;

		public static void Initialize(string folder)
		{
			s_folder = folder;
			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
		}

		/// <summary>
		/// Every folder that holds files, as a path relative to the set-up folder.
		/// </summary>
		public static string[] GetAllAssetBundles()
		{
			return Directory.GetFiles(s_folder, "*", SearchOption.AllDirectories).Select(file => Path.GetRelativePath(s_folder, Path.GetDirectoryName(file)).Replace('\\', '/')).Distinct().ToArray();
		}

		public static void LoadAssetBundle(string assetBundleName)
		{
			if (!s_loaded.Contains(assetBundleName))
			{
				s_loading.Add(assetBundleName);
			}
		}

		public static void UnloadAssetBundle(string assetBundleName)
		{
			s_loaded.Remove(assetBundleName);
			s_loading.Remove(assetBundleName);
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			LoadAssetBundle(assetBundleName);
			return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
		}

		internal static bool IsLoading(string assetBundleName) => s_loading.Contains(assetBundleName);

		internal static UnityEngine.Object LoadAsset(string assetBundleName, string assetName, Type type)
		{
			if (!s_loaded.Contains(assetBundleName) || Directory.GetFiles(Path.Combine(s_folder, assetBundleName), assetName + ".*").Length == 0)
			{
				return null;
			}
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = assetName;
			return asset;
		}

		void Update()
		{
			// Bundles that exist finish loading; the others fail.
			s_loaded.UnionWith(s_loading.Where(name => Directory.Exists(Path.Combine(s_folder, name))));
			s_loading.Clear();
		}

		void OnDestroy()
		{
			s_loaded.Clear();
			s_loading.Clear();
		}
	}

	/// <summary>
	/// Runs as a coroutine until its bundle has loaded.
	/// </summary>
	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		readonly string _assetBundleName;
		readonly string _assetName;
		readonly Type _type;

		public AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			_assetBundleName = assetBundleName;
			_assetName = assetName;
			_type = type;
		}

		public object Current => null;
		public bool MoveNext() => AssetBundleManager.IsLoading(_assetBundleName);
		public void Reset()
		{
		}

		public T GetAsset<T>() where T : UnityEngine.Object => AssetBundleManager.LoadAsset(_assetBundleName, _assetName, _type) as T;
	}
}
