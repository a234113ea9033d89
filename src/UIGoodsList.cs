using UnityEngine;

/// <summary>
/// The goods icons, found by name and handed out through the pool.
/// </summary>
public class UIGoodsList : MonoBehaviourSingleton<UIGoodsList>
{
	[SerializeField] GameObject[] goodsList = null;

	public GameObject SetGoodsItem(GameObject parent, string goods)
	{
		foreach (GameObject prefab in goodsList)
		{
			if (prefab.name == goods)
			{
				GameObject item = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(prefab);
				item.transform.SetParent(parent.transform);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				return item;
			}
		}
		return null;
	}

	public void ReturnGoodsItem(GameObject item)
	{
		MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(item);
	}
}
