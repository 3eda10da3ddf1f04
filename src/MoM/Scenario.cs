using System;
using FENVIBEX.Common;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// A scenario of the catalogue: its name, the languages its text comes in, and the product
	/// that unlocks it, if any.
	/// </summary>
	public class Scenario
	{
		readonly string		_productID;
		readonly string[]	_languageCodes;

		public LocalizationPacket Name { get; private set; }

		/// <summary>
		/// Free scenarios are always owned; the others once the store says they were bought.
		/// </summary>
		public bool IsOwned
		{
			get { return string.IsNullOrEmpty(_productID) || Store.IsPurchased(_productID); }
		}

		public Scenario(string key, string productID, string[] languageCodes)
		{
			Name = new LocalizationPacket(key);
			_productID = productID;
			_languageCodes = languageCodes;
		}

		public bool IsLanguageTextSupported(string languageCode)
		{
			return Array.IndexOf(_languageCodes, languageCode) >= 0;
		}
	}
}
