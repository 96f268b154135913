/*
 * Catches one monster at a time. The first monster collider to enter stops that monster and moves
 * it onto the puddle's position, and later arrivals are ignored until that same monster leaves.
 */
using UnityEngine;

namespace Components.Game
{
    public class Puddle : MonoBehaviour
    {
        private bool _hasMonster;
        private GameObject _monster;

        public void OnTriggerEnter2D(Collider2D other)
        {
            if (!Monster.IsMonster(other) || _hasMonster)
            {
                return;
            }
            _hasMonster = true;
            _monster = other.gameObject;
            other.transform.gameObject.GetComponent<Monster>().StopMoving();
            // This runs after StopMoving, so the puddle's exact world position overwrites the
            // rounded position that StopMoving set.
            other.transform.position = transform.position;
        }

        public void OnTriggerExit2D(Collider2D other)
        {
            if (!Monster.IsMonster(other))
            {
                return;
            }
            if (other.gameObject == _monster)
            {
                _hasMonster = false;
                _monster = null;
            }
        }
    }
}
