using UnityEngine;
using System.Collections;
using PathologicalGames;

// Tests spawning particles too quickly and having to wait to continue spawning 
// without an exception. Exceptions can happen in if you spawn the same particle
// that's already being emitted and you call particle.Clear in DoOnDepsawn calls.
public class ParticleWaitTest : MonoBehaviour 
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;

	IEnumerator Start () 
	{
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		ParticleSystem prefab = particleSystemPrefab;
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;

		// Runs until this object is disabled or destroyed.
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);
			// First we spawn one and wait until it is no longer Alive. We must use 
			// particle.IsAlive(true) to be sure we have waited for all children 
			// to close out.
			ParticleSystem emitter = particlesPool.Spawn(prefab,
				prefabXform, prefabRot);
			while (emitter.IsAlive(true))
			{
				// Polling every 3 seconds means the next spawn can come up to 3 s after the
				// emitter dies.
				yield return new WaitForSeconds(3f);
			}

			// Now spawn another one, despawn it after 2 seconds, wait those
			// 2 seconds and spawn once more right after the despawn.
			ParticleSystem inst = particlesPool.Spawn(prefab,
				prefabXform, prefabRot);
			// The delayed despawn and the matching 2 s wait make the spawn below happen right as
			// this instance returns to the pool, which is the case under test.
			particlesPool.Despawn(inst.transform, 2f);
			yield return new WaitForSeconds( 2f );
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}
}
