/*
 * Loads a cutscene prefab from Resources, adds it under the UI root and plays a clip loaded from
 * the same path through CutsceneAudio. A first tap reveals skip and the next tap exits, which
 * stops audio and coroutines and marks the cutscene completed.
 */
using System.Collections;
using UnityEngine;

namespace FENVIBEX.Common
{
	public class CutsceneController : SingletonBehaviour<CutsceneController>
	{
		// Editor properties...
		public UIPanel UIRoot;
		public CutsceneAudio CutsceneAudio;

		// Public properties...
		public static CutsceneController Instance { get { return (CutsceneController.s_instance as CutsceneController); } }
		public static bool CutsceneCompleted
		{
			get
			{
				CutsceneController controller = (SingletonBehaviour<CutsceneController>.s_instance as CutsceneController);
				return controller._cutsceneCompleted;
			}
		}

		// Implementation...
		protected bool _cutsceneCompleted = false;
		protected bool _showingSkip = false;
		protected const string kBaseResourcePath = "";

		/// <summary>
		/// Does nothing when no singleton instance exists, so the request is dropped.
		/// </summary>
		public static void HalfTransitionAndPlay(Cutscene cutsceneID)
		{
			CutsceneController controller = (SingletonBehaviour<CutsceneController>.s_instance as CutsceneController);

			if (controller != null)
			{
				controller.StartCoroutine(controller.CoroutinePlayCutscene(cutsceneID));
			}
		}

		protected IEnumerator CoroutinePlayCutscene(Cutscene cutsceneID)
		{
			string prefabResourcePath = GetPrefabResourcePathForCutscene(cutsceneID);
			// Leaves without adding anything or playing audio if the path is empty or the prefab
			// fails to load.
			if (prefabResourcePath == string.Empty) {
				yield break;
			}

			GameObject newPrefab = Resources.Load<GameObject>(prefabResourcePath);
			if (newPrefab == null) {
				yield break;
			}

			NGUITools.AddChild(UIRoot.gameObject, newPrefab);
			// The clip is looked up under the prefab's path, so a cutscene's prefab and clip share
			// one resource name.
			CutsceneAudio.LoadCutsceneAudio(Resources.Load<AudioClip>(prefabResourcePath));
			CutsceneAudio.Play();
			yield return null;
		}

		public static string GetPrefabResourcePathForCutscene(Cutscene cutsceneToLoad)
		{
			return kBaseResourcePath + cutsceneToLoad.ToString();
		}

		/// <summary>
		/// The skip flag is never cleared here, so after the first tap every later tap exits.
		/// </summary>
		public virtual void OnCutsceneTapped()
		{
			if (_showingSkip)
			{
				OnExitCutscene();
			}
			else
			{
				_showingSkip = true;
			}
		}

		protected override void Initialize()
		{
		}

		protected virtual void OnExitCutscene()
		{
			CutsceneAudio.Stop();

			// Stops the playback coroutine along with any other coroutine this controller runs.
			StopAllCoroutines();

			_cutsceneCompleted = true;
		}
	}
}	// namespace FENVIBEX
