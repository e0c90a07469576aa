/*
 * Trigger sensor that returns obstacle and ground pieces to the "AssetsPool" pool on contact,
 * calling GameManager's matching Add method first.
 */
using UnityEngine;
using PathologicalGames;

public class DeleteSensor : MonoBehaviour
{	
	SpawnPool assetsPool;

	void Awake ()
	{
		assetsPool = PoolManager.Pools["AssetsPool"];
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// Objects with any other tag pass through untouched.
		if( other.gameObject.tag == "sensorObstacle" )
		{
			GameManager.instance.AddObstacle();
			assetsPool.Despawn(other.gameObject.transform);
		}
		else if( other.gameObject.tag == "sensorGround" )
		{
			GameManager.instance.AddGround();
			assetsPool.Despawn(other.gameObject.transform);
		}
	}
}
