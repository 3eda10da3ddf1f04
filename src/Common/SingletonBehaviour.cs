using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Keeps the one live instance of T for static access; subclasses set themselves up in
	/// Initialize and tear down in Shutdown.
	/// </summary>
	public abstract class SingletonBehaviour<T> : MonoBehaviour
	{
		protected static SingletonBehaviour<T> s_instance;

		#region MonoBehaviour methods
		void Awake()
		{
			s_instance = this;
			Initialize();
		}

		void OnDestroy()
		{
			Shutdown();
		}
		#endregion MonoBehaviour methods

		protected abstract void Initialize();

		protected virtual void Shutdown()
		{
			s_instance = null;
		}
	}
}
