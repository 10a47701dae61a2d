using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool per prefab. A copy is free while inactive: GetAnObject hands one out placed but still
/// inactive (the caller activates it), making count more when none is free.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public static ObjectPool instance;

	Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public void Awake()
	{
		instance = this;
	}

	public GameObject GetAnObject(GameObject prefab, int count)
	{
		return GetAnObject(prefab, count, Vector3.zero, Quaternion.identity);
	}

	public GameObject GetAnObject(GameObject prefab, int count, Vector3 pos)
	{
		return GetAnObject(prefab, count, pos, Quaternion.identity);
	}

	public GameObject GetAnObject(GameObject prefab, int count, Vector3 pos, Quaternion rot)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		GameObject free = pool.Find(go => !go.activeSelf);
		if (!free)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject go = Instantiate(prefab);
				go.SetActive(false);
				pool.Add(go);
			}
			free = pool.Find(go => !go.activeSelf);
		}
		free.transform.position = pos;
		free.transform.rotation = rot;
		return free;
	}

	public void ReturnAnObject(GameObject go)
	{
		go.SetActive(false);
	}

	/// <summary>
	/// Also moves it out of sight, as a UI element would be.
	/// </summary>
	public void ReturnAnObjectPosition(GameObject go)
	{
		go.transform.position = new Vector3(-10000f, -10000f, 0f);
		go.SetActive(false);
	}
}
