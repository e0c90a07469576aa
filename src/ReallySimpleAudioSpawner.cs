/*
 * Every spawnInterval seconds, spawns the prefab at this transform from the SpawnPool on the same
 * GameObject and gives each instance a random pitch.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour 
{
	public AudioSource prefab;
	public float spawnInterval = 2f;

	private SpawnPool pool;

	void Start()
	{
		// If no SpawnPool is attached this is null, and the first Spawn fails.
		pool = GetComponent<SpawnPool>();
		StartCoroutine( Spawner() );
	}

	IEnumerator Spawner()
	{
		while(true)
		{
			AudioSource instAudioSource = pool.Spawn(prefab, transform.position, transform.rotation);
			instAudioSource.pitch = Random.Range(0.7f, 1.4f);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
