/*
 * Empty abstract MonoBehaviour base with no members of its own.
 */
using FENVIBEX.Common;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace FENVIBEX.Common
{
	public abstract class StandaloneMovieLinks : MonoBehaviour
	{
	}
}
