using UnityEngine;

/// <summary>
/// Runs in the startGame scene: marks the game started, then opens the main menu.
/// </summary>
public class GamePlay : MonoBehaviour {

	// MainMenu and GameScene send the player back to startGame until this is set.
	public static bool started;

	// Use this for initialization
	public void Start () {
		started = true;
		Application.LoadLevel("MainMenu");
	}
}
