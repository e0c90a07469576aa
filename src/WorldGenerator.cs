/*
 * Lays out pooled ground and obstacle pieces in a row under CenterAnchor, placing each new piece a
 * fixed distance to the right of the last one of its kind. GenerateStart lays three ground tiles
 * and GenerateInitialWorld lays four obstacles of the first prefab. RestartWorld destroys every
 * object tagged sensorObstacle.
 */
using UnityEngine;
using PathologicalGames;

public class WorldGenerator : MonoBehaviour {

	public Transform CenterAnchor;

	public float initialObstaclePos = 400;
	private float obstacleDistance = 180;
	private float lastObstacleHeight;
	private Transform lastObstacle;

	private float groundDistance = 640;	
	private float initialGroundPos = 0;
	private Transform lastGround;
	
	
	public Transform[] obstaclePrefab;
	public Transform[] groundPrefab;
	
	private SpawnPool assetsPool;
	
	private void Awake() {
		assetsPool = PoolManager.Pools["AssetsPool"];
	}
	
	public void RestartWorld() {
		GameObject[] obstacles;	
		obstacles = GameObject.FindGameObjectsWithTag("sensorObstacle");
		foreach(GameObject obstacle in obstacles)
		{
			Destroy(obstacle);
		}
		
	}
	
	public void GenerateStart () {
		AddGround(0);
		AddGround(1);
		AddGround(2);
	}

	public void GenerateInitialWorld() {
		AddObstacle(0);
		AddObstacle(0);	
		AddObstacle(0);
		AddObstacle(0);
	}		

	public void AddObstacle(int ty) {
		// Height is drawn between -70 and 115. The first obstacle goes at initialObstaclePos, so
		// with the defaults four calls place obstacles at x 400, 580, 760 and 940.
		lastObstacleHeight = Random.Range(-70f, 115f);
		float posX;
		if (lastObstacle != null) {
			posX = lastObstacle.localPosition.x+obstacleDistance;
		} else {
			posX = initialObstaclePos;
		}
		
		lastObstacle = assetsPool.Spawn(obstaclePrefab[ty], Vector3.zero, Quaternion.identity); 
		lastObstacle.gameObject.GetComponent<CollectObj>().SetEnable(true);
		lastObstacle.parent = CenterAnchor; 
		// The position is set after parenting, so it is relative to CenterAnchor.
		lastObstacle.localPosition = new Vector3(posX,lastObstacleHeight,1);	
	}	
	
	public void AddGround(int ty) {
		float posX;
		if (lastGround != null) {
			posX = lastGround.localPosition.x+groundDistance;
		} else {
			posX = initialGroundPos;
		}
		
		lastGround = assetsPool.Spawn(groundPrefab[ty], Vector3.zero, Quaternion.identity); 
		lastGround.parent = CenterAnchor; 
		lastGround.localPosition = new Vector3(posX,0,0);	
	}	
	
	void Update() {
		
	}
}
