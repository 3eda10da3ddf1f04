using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// A node on the map; highlights are placed at its transform.
	/// </summary>
	public class Node : MonoBehaviour
	{
	}
}
