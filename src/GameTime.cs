using UnityEngine;

/// <summary>
/// This holds no state. Start and Update do nothing.
/// </summary>
public class GameTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
