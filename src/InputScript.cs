/*
 * Turns a left click or tap into a player jump, first starting the round when the game is waiting
 * and allowed to start, and passes a held Escape key to the exit handler on every frame it is
 * down.
 */
using UnityEngine;

public class InputScript : MonoBehaviour {
	
	private Rigidbody playerRigidBody;
	private Transform playerTransform;
	public GameManager gameManager;
	
	private void Start () {
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		playerRigidBody = player.GetRigidBody();
		playerTransform = player.GetTransform();
	}
	private void OnMouseDown () {	
		if (!playerRigidBody.isKinematic)
		{
			if (Game.gameState == Game.GameState.Playing || Game.gameState == Game.GameState.Start) {
				// Zeroing the velocity before the upward force makes each jump equally strong,
				// however fast the player is falling.
				playerRigidBody.velocity = Vector3.zero; 
				playerRigidBody.AddForce( new Vector3( 0, GameManager.impulseForce, 0) ); 		
				GameManager.instance.DoJump();
				}
		}
	}
	
	void Update() {
		if (Input.GetMouseButtonDown(0)) { 
			if (playerTransform.position.y < 480) {
				if (Game.gameState == Game.GameState.Start && GameManager.instance.canStart) {
					GameManager.instance.StartGame();
				}
				OnMouseDown();
			}
		}
		if (Input.GetKey(KeyCode.Escape)) {
			GameManager.instance.PressExit();
		}
	}

}
