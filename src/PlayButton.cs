/*
 * Makes the object pulse. ScaleMe runs every 0.035 s and adds 0.1 to each scale axis ten times,
 * then subtracts it ten times. One pulse takes 20 calls, about 0.7 s, and ends at the starting
 * scale.
 */
using UnityEngine;



public class PlayButton : MonoBehaviour {

	int scaleCounter = 0;
	float downTime = 0f;
	float scaleFactor = 0.1f;
	bool growing = true;
	bool wasClicked = false;

	// Use this for initialization
	public void Start () {
		InvokeRepeating ("ScaleMe", .035f, .035f);
	}

	public void OnMouseDown(){
		wasClicked = true;
		Activate();
		downTime = Time.time;
	}

	public void OnMouseUp(){
		if (wasClicked == true) {
			wasClicked = false;
		}
	}

	public void OnMouseEnter() {
		// "Rollover"
		if (wasClicked == true) {
			Activate();
		}
	}


	public void OnMouseExit() {
		// "Rollover"
		wasClicked = false;
		Deactivate();
	}

	public void Activate() {
	}

	public void Deactivate() {
	}
	void ScaleMe(){
		if (growing) {
			gameObject.transform.localScale+= new Vector3(scaleFactor,scaleFactor,scaleFactor);
			scaleCounter++;
			if (scaleCounter == 10) {
				growing = false;
			}
		} else {
			gameObject.transform.localScale-= new Vector3(scaleFactor,scaleFactor,scaleFactor);
			scaleCounter--;
			if (scaleCounter == 0) {
				growing = true;
			}
		}
	}
}
