using UnityEngine;

public class GameScene : MonoBehaviour {
	 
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
		
		if( Input.GetKeyDown(KeyCode.Escape) ) 
		{
			TransitionManager.Instance.LoadScene("MainMenu",true);
		}

	}

}
