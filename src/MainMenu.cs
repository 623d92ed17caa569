using UnityEngine;

public class MainMenu : MonoBehaviour {

	public void Awake()
	{
		
		// Redirects to startGame until GamePlay.started is set.
		if(!GamePlay.started)
		{ 
			Application.LoadLevel("startGame");
		}
	}
	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		// Escape also receives the Android back key.
		if( Input.GetKeyDown(KeyCode.Escape) ) 
		{
			Application.Quit();
		}

	}
}
