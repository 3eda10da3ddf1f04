using System.Linq;

namespace FENVIBEX.Common
{
	/// <summary>
	/// A popup list whose listeners can refuse an item before it is selected.
	/// </summary>
	public class FENVIBEX_UIPopupList : UIPopupList
	{
		public delegate bool IsItemSelectableDelegate(object data);
		public event IsItemSelectableDelegate IsItemSelectable;

		public override string value
		{
			get { return base.value; }
			set
			{
				if (IsItemSelectable != null && IsItemSelectable(itemData.ElementAtOrDefault(items.IndexOf(value))) == false)
				{
					return;
				}
				base.value = value;
			}
		}
	}
}
