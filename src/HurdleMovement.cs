/*
 * Slides its object left each frame by the shared player speed times frame time while the game is
 * in Playing or Start, and holds it still on GameOver.
 */
using UnityEngine;

public class HurdleMovement : MonoBehaviour {
	
	private Transform myTransform;
	
	private void Awake () { 
		myTransform = transform;
	}
	
	void Update() {
		if (Game.gameState == Game.GameState.GameOver) { //Do nothing
		return;
		}
		if (Game.gameState == Game.GameState.Playing) { //Playing state
		myTransform.position -= new Vector3(GameManager.playerSpeed*Time.deltaTime, 0, 0);
		} else if (Game.gameState == Game.GameState.Start) { //Game initilize state
		myTransform.position -= new Vector3(GameManager.playerSpeed*Time.deltaTime, 0, 0);
		}
	}
	
}
