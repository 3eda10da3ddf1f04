/*
 * A singleton that reads the scenario catalogue into a list when it wakes. IsInitialized stays
 * false until that list exists.
 */
using System.Collections.Generic;
using FENVIBEX.Common;

namespace FENVIBEX.MoM
{
	/// <summary>
	/// Loads the scenario catalogue: lines of KEY=productID;languageCodes, a free scenario having
	/// no product ID.
	/// </summary>
	public class MoMDBManager : SingletonBehaviour<MoMDBManager>
	{
		public const string kCatalogPath = "Scenarios/Scenarios.txt";

		List<Scenario> _scenarios;

		public static MoMDBManager DB { get { return s_instance as MoMDBManager; } }
		public static bool IsInitialized { get { return DB != null && DB._scenarios != null; } }

		public IEnumerable<Scenario> GetAvailableScenarios(bool includeUnowned)
		{
			// When includeUnowned is true every scenario is returned; otherwise only those whose
			// IsOwned is true.
			return _scenarios.FindAll(scenario => includeUnowned || scenario.IsOwned);
		}

		protected override void Initialize()
		{
			List<Scenario> scenarios = new List<Scenario>();
			foreach (KeyValuePair<string, string> entry in PersistantGameObject.LoadKeyValues(kCatalogPath))
			{
				// For example, the value ";en,fr" splits into an empty product ID and the
				// languages en and fr.
				string[] parts = entry.Value.Split(';');
				scenarios.Add(new Scenario(entry.Key, parts[0], parts[1].Split(',')));
			}
			_scenarios = scenarios;
		}
	}
}
