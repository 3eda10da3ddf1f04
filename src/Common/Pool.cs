/*
 * Keeps two lists, free copies and copies in use. SpawnObject starts a coroutine that may first
 * wait, then either reuses a free copy or instantiates the prefab under the pool and lets the
 * subclass set it up. It then marks the copy used, places and activates it, and finally calls the
 * callback. ResetObject and ResetPool move copies back to the free list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENVIBEX.Common
{
	/// <summary>
	/// Hands out copies of a prefab, reusing the ones that were given back.
	/// </summary>
	public abstract class Pool<T> : MonoBehaviour where T : Component
	{
		public delegate void SpawnObjectDelegate(T spawnedObject);

		#region Editor properties
		[SerializeField]
		T _prefab;
		#endregion Editor properties

		#region Implementation
		readonly List<T> _freeObjects = new List<T>();
		readonly List<T> _usedObjects = new List<T>();
		#endregion Implementation

		public void SpawnObject(Vector3 position, Quaternion rotation, float delay, SpawnObjectDelegate callback)
		{
			StartCoroutine(CoroutineSpawnObject(position, rotation, delay, callback));
		}

		/// <summary>
		/// Gives the object back to the pool without hiding it.
		/// </summary>
		public void ResetObject(T usedObject)
		{
			// An object that is not in the used list is ignored, so a copy cannot enter the free
			// list twice.
			if (_usedObjects.Remove(usedObject))
			{
				_freeObjects.Add(usedObject);
			}
		}

		/// <summary>
		/// Gives every object back and hides them all.
		/// </summary>
		public void ResetPool()
		{
			_freeObjects.AddRange(_usedObjects);
			_usedObjects.Clear();
			foreach (T freeObject in _freeObjects)
			{
				freeObject.gameObject.SetActive(false);
			}
		}

		protected abstract void StartNewObject(T newObject);

		protected virtual void OnDestroy()
		{
		}

		IEnumerator CoroutineSpawnObject(Vector3 position, Quaternion rotation, float delay, SpawnObjectDelegate callback)
		{
			// A delay of zero or less skips the wait, so the spawn happens during the SpawnObject
			// call itself.
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay);
			}

			T spawnedObject;
			if (_freeObjects.Count > 0)
			{
				// Takes the last free copy so that RemoveAt shifts no other elements.
				spawnedObject = _freeObjects[_freeObjects.Count - 1];
				_freeObjects.RemoveAt(_freeObjects.Count - 1);
			}
			else
			{
				spawnedObject = Instantiate(_prefab);
				spawnedObject.transform.SetParent(transform);
				// Only freshly made copies go through StartNewObject; reused copies skip it.
				StartNewObject(spawnedObject);
			}
			_usedObjects.Add(spawnedObject);

			spawnedObject.transform.position = position;
			spawnedObject.transform.rotation = rotation;
			spawnedObject.gameObject.SetActive(true);

			if (callback != null)
			{
				callback(spawnedObject);
			}
		}
	}
}
