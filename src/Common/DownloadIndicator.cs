/*
 * Shows the download widget and its tween only while the asset bundle manager reports busy, and
 * about 13 seconds after Awake swaps the loading label for the downloading label.
 */
using UnityEngine;

namespace FENVIBEX.Common
{
	public class DownloadIndicator : MonoBehaviour
	{
		#region Editor properties
		[SerializeField]
		UIWidget	WidgetIndicator;
		[SerializeField]
		UITweener	Tweener;
		[SerializeField]
		GameObject	LabelLoading;
		[SerializeField]
		GameObject	LabelDownloading;
		#endregion Editor properties

		#region Implementation
		float startTime;
		#endregion Implementation		

		#region MonoBehaviour methods

		void Awake()
		{
			startTime = Time.time + 13.0f;
		}

		void Update()
		{
			bool IsDownloading = AssetBundles.AssetBundleManager.IsBusy;
			if (WidgetIndicator != null)
			{
				WidgetIndicator.enabled = IsDownloading;
			}

			if (Tweener != null)
			{
				Tweener.enabled = IsDownloading;
			}
			
			if(Time.time > startTime) {

				if (LabelLoading != null) {
					LabelLoading.SetActive (false);
				}

				
				if (LabelDownloading != null) {
					LabelDownloading.SetActive (true);
				}
				// Pushing startTime 999 seconds ahead keeps the label swap from repeating every
				// frame.
				startTime += 999.0f;
			}
	
		}
		#endregion MonoBehaviour methods
	}
}
