using UnityEngine;

/// <summary>
/// struct that encaptulates Touch
/// used to hide the complications assocated with mocking a touch using a mouse
/// </summary>
public struct tk2dUITouch
{
	/// <summary>
	/// This finger id is given to touches built from the mouse.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;

	/// <summary>
	/// constructor for tk2dUITouch with explicit values
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this()
	{
		this.phase         = _phase;
		this.fingerId      = _fingerId;
		this.position      = _position;
		this.deltaPosition = _deltaPosition;
		this.deltaTime     = _deltaTime;
	}

	/// <summary>
	/// constructor for tk2dUITouch, use default values
	/// </summary>
	/// <param name="touch">
	/// A <see cref="Touch"/>
	/// </param>
	public tk2dUITouch(Touch touch) : this()
	{
		this.phase         = touch.phase;
		this.fingerId      = touch.fingerId;
		this.position      = touch.position;
		this.deltaPosition = touch.deltaPosition;
		this.deltaTime     = touch.deltaTime;
	}

	public TouchPhase	phase			{ get; private set; }
	public int			fingerId		{ get; private set; }
	public Vector2		position		{ get; private set; }
	public Vector2		deltaPosition	{ get; private set; }
	public float		deltaTime		{ get; private set; }

	/// <summary>
	/// This returns the fields comma-joined in declaration order.
	/// </summary>
	public override string ToString()
	{
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
