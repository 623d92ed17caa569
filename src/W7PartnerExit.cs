using UnityEngine;

/// <summary>
/// All callbacks are empty, so this component only carries the skin.
/// </summary>
public class W7PartnerExit : MonoBehaviour {
	public GUISkin guiskin;//声明一个造型
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI()
    {
    }
	
	
}
