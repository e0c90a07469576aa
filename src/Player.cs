/*
 * Drives the player body: it bobs while the game waits to start, tilts with its vertical speed
 * during play, and reports score zones and hits to the game manager. Touching the ground makes the
 * body kinematic in any state, which stops input from adding jumps, and Reinit also makes it
 * kinematic and puts it back at its start pose.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public static Player instance;

	internal Rigidbody myRigidBody;
	private Transform myTransform;
	private float angle = 0;

	private void Awake () {
		instance = this;
		myRigidBody = GetComponent<Rigidbody>();
		myTransform = transform;
		
	}

	public Rigidbody GetRigidBody() {
		return myRigidBody;		
	}
	
	public Transform GetTransform() {
		return myTransform;		
	}
	
	public void Reinit() {
		instance.GetRigidBody().isKinematic = true;
		myTransform.eulerAngles = Vector3.zero;
		myTransform.localPosition = new Vector3(-65, 0, -1);
	}
		
	private void FixedUpdate () {
		if (Game.gameState == Game.GameState.Playing) {
			// Eases the tilt toward a target set by vertical speed; for example, velocity.y of 150
			// gives a target of -10, so the z rotation heads toward 10 degrees.
			angle = Mathf.LerpAngle ( angle, -10*myRigidBody.velocity.y/150, 2*Time.deltaTime);
			myTransform.eulerAngles = new Vector3 (0, 0, -angle);
		} else if (Game.gameState == Game.GameState.Start) {
			// Adds the sine of the elapsed time to the height on each physics step, so the body
			// bobs up and down.
			myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y + Mathf.Sin(Time.time*2), myTransform.localPosition.z);
		}
		
	}
	private void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "scoreZone") {
			if (Game.gameState == Game.GameState.Playing) {
				other.gameObject.SetActive(false);
				GameManager.instance.IncScore();
			 }
		}			
	}			

	private void OnTriggerEnter (Collider other) {		
			
		if (other.gameObject.tag == "obstacle") {
			if (Game.gameState == Game.GameState.Playing) {
				if (!rigidbody.isKinematic) rigidbody.velocity = Vector3.zero;
				GameManager.instance.OnCollidedWithObstacle ();
			 }
		}
		else if (other.gameObject.tag == "ground") {
			if (!rigidbody.isKinematic) rigidbody.velocity = Vector3.zero;
			if (Game.gameState == Game.GameState.Playing) {
				myRigidBody.isKinematic = true;
				GameManager.instance.OnCollidedWithObstacle();
			} else {
				myRigidBody.isKinematic = true;
			}
		}
		
		if (other.gameObject.tag == "scoreZone") {
			//Collector Object
			other.gameObject.transform.Find("CollectObj").gameObject.SetActive(false);
			GameManager.instance.CollectObj();
		}
	}		
}
