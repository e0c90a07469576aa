// Stand-in for PathologicalGames' pooling plug-in (PoolManager, SpawnPool): a small working
// replacement, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		readonly Dictionary<string, Action<SpawnPool>> onCreated = new Dictionary<string, Action<SpawnPool>>();

		// A name that no pool has throws.
		public SpawnPool this[string poolName] => pools[poolName];

		public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> createdDelegate)
		{
			onCreated.TryGetValue(poolName, out Action<SpawnPool> delegates);
			onCreated[poolName] = delegates + createdDelegate;
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
			if (onCreated.Remove(pool.poolName, out Action<SpawnPool> delegates)) delegates(pool);
		}

		internal void Remove(SpawnPool pool) => pools.Remove(pool.poolName);
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		private void Awake()
		{
			if (poolName == "") poolName = name;
			PoolManager.Pools.Add(this);
		}

		private void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		// Gives back a despawned instance of the prefab, or else a new copy.
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			// Only despawned copies of this same prefab are reused. The pool is never preloaded
			// and has no size limit, both of which the real plug-in can set for each prefab.
			Transform instance = despawned.Find(t => t != null && prefabOf[t] == prefab);
			if (instance != null)
			{
				despawned.Remove(instance);
				instance.gameObject.SetActive(true);
			}
			else
			{
				instance = (Transform)Instantiate(prefab, pos, rot);
				prefabOf[instance] = prefab;
			}
			instance.parent = transform;
			instance.position = pos;
			instance.rotation = rot;
			instance.gameObject.SendMessage("OnSpawned", this);
			return instance;
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();

		public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot).GetComponent<AudioSource>();

		public void Despawn(Transform instance)
		{
			instance.gameObject.SendMessage("OnDespawned", this);
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnAfter(instance, seconds));
		}

		IEnumerator DespawnAfter(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}
	}
}
