using System.Collections.Generic;
using FENVIBEX.Common;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// The game's messages: a file of MESSAGE_ID=localizationKey lines, each resolved to its text
	/// in the current language.
	/// </summary>
	public static class MasterMessageCache
	{
		public const string kFilePath = "Messages/MasterMessages.txt";

		public static readonly Dictionary<string, string> s_Messages = new Dictionary<string, string>();

		public static void Reload(string filePath)
		{
			s_Messages.Clear();
			foreach (KeyValuePair<string, string> message in PersistantGameObject.LoadKeyValues(filePath))
			{
				s_Messages[message.Key] = Localization.Get(message.Value);
			}
		}
	}
}
