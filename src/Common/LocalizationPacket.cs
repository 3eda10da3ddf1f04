namespace FENVIBEX.Common
{
	/// <summary>
	/// The localization key of a text.
	/// </summary>
	public class LocalizationPacket
	{
		public string Key { get; private set; }

		public LocalizationPacket(string key)
		{
			Key = key;
		}
	}
}
