/// <summary>
/// The way a monster slides or an arrow points; None is the arrow that only stops a monster.
/// </summary>
public enum Direction
{
	None,
	Up,
	Down,
	Left,
	Right
}
