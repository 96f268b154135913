using UnityEngine;

/// <summary>
/// The touch handlers only log. Start and Update do nothing.
/// </summary>
public class Board : MonoBehaviour
{
	// Use this for initialization
	public void Start()
	{
		
	}

	private void OnBoardTouchRelease()
	{
		Debug.Log ("!!! BOARD RELEASE");
	}

	private void OnBoardTouchDown()
	{
		Debug.Log ("!!! BOARD TOUCH");
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}
