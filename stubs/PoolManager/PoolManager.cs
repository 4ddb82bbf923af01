// Stand-in for the pooling products PoolManager and PoolBoss: objects are pooled by prefab name;
// Spawn reuses a despawned one or makes a new copy of the prefab (an unknown name is loaded with
// UnityEngine.Resources.Load); Despawn deactivates an object and keeps it for reuse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
	static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
	static readonly Dictionary<string, List<GameObject>> sFree = new Dictionary<string, List<GameObject>>();
	static readonly Dictionary<GameObject, string> sNames = new Dictionary<GameObject, string>();
	static GameObject sHolder;

	/// <summary>Makes the prefab the source of the pool of its name.</summary>
	public static void Init(GameObject prefab)
	{
		sPrefabs[prefab.name] = prefab;
	}

	public static Transform Spawn(string name, Vector3 position, Quaternion rotation)
	{
		DropIfGone();
		GameObject go = null;
		if (sFree.TryGetValue(name, out List<GameObject> free))
		{
			free.RemoveAll(g => g == null);
			if (free.Count > 0)
			{
				go = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				go.transform.SetParent(null, false);
				go.transform.position = position;
				go.transform.rotation = rotation;
				go.SetActive(true);
			}
		}
		if (go == null)
		{
			foreach (GameObject gone in sNames.Keys.Where(k => k == null).ToList())
			{
				sNames.Remove(gone);
			}
			go = Object.Instantiate(Prefab(name), position, rotation);
			go.name = name;
			sNames[go] = name;
		}
		return go.transform;
	}

	public static void Despawn(Transform item)
	{
		if (item == null)
		{
			return;
		}
		DropIfGone();
		GameObject go = item.gameObject;
		if (!sNames.TryGetValue(go, out string name))
		{
			name = go.name.Replace("(Clone)", string.Empty).Trim();
			sNames[go] = name;
		}
		if (!sFree.TryGetValue(name, out List<GameObject> free))
		{
			free = sFree[name] = new List<GameObject>();
		}
		if (free.Contains(go))
		{
			return;
		}
		if (sHolder == null)
		{
			sHolder = new GameObject("PoolManager");
			Object.DontDestroyOnLoad(sHolder);
		}
		go.SetActive(false);
		go.transform.SetParent(sHolder.transform, false);
		free.Add(go);
	}

	static GameObject Prefab(string name)
	{
		if (!sPrefabs.TryGetValue(name, out GameObject prefab) || prefab == null)
		{
			prefab = sPrefabs[name] = Resources.Load<GameObject>(name);
		}
		return prefab;
	}

	/// <summary>Despawned objects wait under one object kept across scene loads. If that object is
	/// no longer in the scene (a fresh start of the player), the pooled objects went with it.</summary>
	static void DropIfGone()
	{
		if (sHolder is null || (sHolder != null && Engine.AllObjects().Contains(sHolder)))
		{
			return;
		}
		sHolder = null;
		sFree.Clear();
		sNames.Clear();
	}
}

public static class PoolBoss
{
	/// <summary>True while the object is spawned and active in the scene.</summary>
	public static bool IsActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
