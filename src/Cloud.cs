/*
 * Repeatedly moves a cloud along x to 14 and can stop it back at its starting position.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public float duration;
	public float pause;

	private int _id;
	private Vector3 _position;

	public void StartMoving()
	{
		// A positive _id means a tween is already running, so a repeated call starts no second
		// one.
		if (_id > 0)
		{
			return;
		}

		_position = gameObject.transform.position;

		_id = LeanTween.moveX(gameObject, 14, duration).setDelay(pause).setRepeat(-1).id;
	}

	public void StopMoving()
	{
		LeanTween.cancel(gameObject, _id);
		gameObject.transform.position = _position;
		
		_id = 0;
	}
}
