/*
 * Reuses copies of prefabs. GetItem hands out the oldest copy returned for that prefab, or
 * instantiates a new one and records which prefab it came from. ReturnItem hides the copy, parents
 * it under the pool and queues it again under that prefab.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps returned copies of prefabs and hands them out again before making new ones.
/// </summary>
public class GameObjectPool : MonoBehaviourSingleton<GameObjectPool>
{
	Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();
	/// <summary>
	/// Filled only by GetItem, so ReturnItem on an object that GetItem did not make throws
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public GameObject GetItem(GameObject prefab)
	{
		if (pool.ContainsKey(prefab) && pool[prefab].Count > 0)
		{
			GameObject item = pool[prefab][0];
			pool[prefab].RemoveAt(0);
			return item;
		}

		GameObject newItem = Instantiate(prefab);
		prefabOf.Add(newItem, prefab);
		return newItem;
	}

	public void ReturnItem(GameObject item)
	{
		item.SetActive(false);
		item.transform.SetParent(transform);
		GameObject prefab = prefabOf[item];
		if (!pool.ContainsKey(prefab))
			pool.Add(prefab, new List<GameObject>());
		pool[prefab].Add(item);
	}
}
