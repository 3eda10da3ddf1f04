namespace FENVIBEX.Common
{
	/// <summary>
	/// Told by PersistantGameObject when a new language's text has loaded.
	/// </summary>
	public interface ILanguageChangedListener
	{
		void OnLanguageChanged(object languageCode);
	}
}
