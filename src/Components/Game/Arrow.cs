/*
 * Catches a monster entering the arrow's trigger, stops it and snaps it to the arrow's position,
 * then sends it off in the arrow's direction unless that direction is None.
 */
using UnityEngine;

namespace Components.Game
{
	public class Arrow : MonoBehaviour
	{
		public Direction direction;

		private bool _hasMonster;

		public void OnTriggerEnter2D(Collider2D other)
		{
			if (!IsMonster(other))
			{
				return;
			}

			if (_hasMonster)
			{
				return;	
			}

			_hasMonster = true;

			Monster monster = other.transform.gameObject.GetComponent<Monster>();
			monster.StopMoving();

			other.transform.position = gameObject.transform.position;

			if (direction == Direction.None)
			{
				return;	
			}

			monster.Move(direction);
		}

		public void OnTriggerExit2D(Collider2D other)
		{
			if (!IsMonster(other))
			{
				return;	
			}

			_hasMonster = false;
		}

		private bool IsMonster(Collider2D other)
		{
			// Requires a CircleCollider2D as well as the tag, so any other collider on a monster
			// is ignored.
			return other.transform.gameObject.tag == "Monster" && other is CircleCollider2D;
		}
	}
}
