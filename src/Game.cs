/*
 * Holds the high score and current game state in static fields that any script can read.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	public static int highScore;
	public static GameState gameState;
	
	public enum GameState
	{
		Start,Playing,GameOver
	}
}
