/*
 * Every spawnInterval seconds, spawns the particle prefab at this transform from the pool named
 * poolName. The pool is looked up on each pass.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour 
{

	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine( ParticleSpawner() );
	}

	IEnumerator ParticleSpawner()
	{
		while(true)
		{
			// The first spawn happens at once, before any wait.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
