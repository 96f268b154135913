/*
 * Reverses a monster's direction when it hits the bumper: left and right swap, up and down swap,
 * and any other direction is left as it is.
 */
using UnityEngine;

public class Bumper : MonoBehaviour 
{
	public void OnCollisionEnter2D(Collision2D other)
	{
		if (!IsMonster(other))
		{
			return;	
		}

		Components.Game.Monster monster = other.transform.gameObject.GetComponent<Components.Game.Monster>();

		if (monster.direction == Direction.Left)
		{
			monster.direction = Direction.Right;
		}
		else if (monster.direction == Direction.Right)
		{
			monster.direction = Direction.Left;
		}
		else if (monster.direction == Direction.Up)
		{
			monster.direction = Direction.Down;
		}
		else if (monster.direction == Direction.Down)
		{
			monster.direction = Direction.Up;
		}
	}

	/// <summary>
	/// A colliding object counts as a monster only by its "Monster" tag.
	/// </summary>
	private bool IsMonster(Collision2D other)
	{
		return other.transform.gameObject.tag == "Monster";
	}
}
