/*
 * Logs this object's name and the pool's name in OnSpawned and OnDespawned. Each method receives
 * the SpawnPool that handled the object.
 */
using UnityEngine;
using PathologicalGames;

public class OnSpawnedExample : MonoBehaviour 
{

	void OnSpawned(SpawnPool pool)
	{
		Debug.Log( string.Format("OnSpawnedExample | " +
			"OnSpawned running for '{0}' in pool '{1}'.", 
			name, pool.poolName));
	}
	
	void OnDespawned(SpawnPool pool)
	{
		Debug.Log( string.Format("OnSpawnedExample | " +
			"OnDespawned running for '{0}' in pool '{1}'.", 
			name, pool.poolName));
	}

}
