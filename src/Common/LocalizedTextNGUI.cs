using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Shows its localization key's text on the label, and again whenever labels are relocalized.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class LocalizedTextNGUI : MonoBehaviour
	{
		#region Editor properties
		[SerializeField]
		LocalizationPacket	_localization;
		#endregion Editor properties

		void Start()
		{
			OnLocalize();
		}

		public void UpdateLocalization(LocalizationPacket localization)
		{
			_localization = localization;
			OnLocalize();
		}

		void OnLocalize()
		{
			if (_localization != null)
			{
				GetComponent<UILabel>().text = Localization.Get(_localization.Key);
			}
		}
	}
}
