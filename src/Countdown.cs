/*
 * Shows countdown text, plays the sound effect named by that text, and starts the game on
 * whichever scene controller exists, level or tutorial.
 */
using UnityEngine;
using Controllers;

public class Countdown : MonoBehaviour
{
	private tk2dTextMesh _textMesh;

	public void Start()
	{
		_textMesh = GetComponent<tk2dTextMesh>();

		SetText("3");
	}

	public void SetText(string text)
	{
		_textMesh.text = text;

		SoundManager.PlaySFX(_textMesh.text);
	}

	public void StartGame()
	{
		if (LevelSceneController.Instance != null)
		{
			LevelSceneController.Instance.StartGame();
		}
		else if (TutorialSceneController.Instance != null)
		{
			TutorialSceneController.Instance.StartGame();	
		}
	}
}
