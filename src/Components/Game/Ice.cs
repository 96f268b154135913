/*
 * Destroys the ice block once monsters have hit it numHits times; with the default of 1, it breaks
 * on the first hit.
 */
using UnityEngine;

namespace Components.Game
{
	public class Ice : MonoBehaviour
	{
		public int numHits = 1; 

		public void OnCollisionEnter2D(Collision2D other)
		{
			if (other.transform.gameObject.tag != "Monster")
			{
				return;
			}

			numHits--;

			if (numHits <= 0)
			{
				DestroyObject(gameObject);
			}
		}
	}
}
