/*
 * Pools monster objects under the board and spawns one at the board's edge in response to a swipe.
 * Allocate fills a stack with inactive instances of randomly chosen prefabs. Spawn turns the
 * swipe's world start point into a board cell, places a pooled monster just outside the board on
 * the side opposite the swipe direction, and tells it to move that way. Return deactivates a
 * monster and pushes it back for reuse. The board is a grid of 0.6-unit cells, columns 0 to 8 and
 * rows 0 to 13, in the board's local space.
 */
using System;
using System.Collections.Generic;
using Components.Game;
using UnityEngine;

namespace Managers
{
    public class MonsterManager
    {
        /// <summary>
        /// Parent of every pooled monster; its position turns world points into cell indices.
        /// </summary>
        private readonly Transform _board;
        /// <summary>
        /// Inactive monsters ready for Spawn; the last one pushed is used first.
        /// </summary>
        private readonly Stack<GameObject> _monsters;
        /// <summary>
        /// Candidates for Allocate; each must instantiate as a GameObject, as the cast requires.
        /// </summary>
        private readonly UnityEngine.Object[] _prefabs;

        public MonsterManager(UnityEngine.Object[] prefabs, Transform board)
        {
            _prefabs = prefabs;
            _board = board;
            _monsters = new Stack<GameObject>();
        }

        public bool HasMonsters
        {
            get { return _monsters != null && _monsters.Count > 0; }
        }


        public int AvailableMonsters
        {
            get
            {
                return _monsters.Count;
            }
        }

        /// <summary>
        /// Reseeds Unity's global random generator from the clock before picking, which also
        /// affects random values for any other caller. Each new instance is parented to the board
        /// and deactivated before it is stacked.
        /// </summary>
        public void Allocate(int numInstances)
        {
            UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
            for (var x = 0; x < numInstances; x++)
            {
                var index = UnityEngine.Random.Range(0, _prefabs.Length);
                var obj = (GameObject)UnityEngine.Object.Instantiate(_prefabs[index]);
                obj.transform.parent = _board.transform;
                obj.SetActive(false);
                _monsters.Push(obj);
            }
        }

        public void Spawn(GestureManager.SwipeGesture swipeGesture)
        {
            var spawnPosition = Vector3.zero;

            // Cell index of the press, relative to the board origin. Example: a press at world x
            // 2.1 with the board at 0.3 gives 1.8 / 0.6 = 3, so column 3. The cast truncates
            // toward zero, so a point up to one cell left of or below the board also gives 0.
            var x = (int)((swipeGesture.Position.x - _board.transform.position.x) / 0.6f);
            var y = (int)((swipeGesture.Position.y - _board.transform.position.y) / 0.6f);

            // Each direction range-checks the index across its path; out of range, spawnPosition
            // stays at zero.
            if (swipeGesture.Direction == Direction.Up)
            {
                if (x >= 0 && x <= 8)
                {
                    spawnPosition = new Vector3(x * 0.6f, -0.6f, 0);
                    // Looks only at layer mask 256 within 2 units to find what is at the entry
                    // cell; the spawn position is local to the board, the ray is cast in the world.
                    var raycast = Physics2D.Raycast(_board.transform.position + spawnPosition, Vector2.up, 2, 256);
                    if (raycast.transform != null)
                    {
                        if (raycast.transform.CompareTag("Monster") || raycast.transform.CompareTag("Entity"))
                        {
                            // Rounds the hit object's local y to a row; row 0 means the entry cell
                            // is occupied, so nothing spawns.
                            var hitRow = (int)Mathf.Round(raycast.transform.localPosition.y / 0.6f);
                            if (hitRow == 0)
                            {
                                return;
                            }

                        }
                    }
                }
            }
            if (swipeGesture.Direction == Direction.Down)
            {
                if (x >= 0 && x <= 8)
                {
                    // Row 13 is the top row, so the entry is one cell above it, at row 14.
                    spawnPosition = new Vector3(x * 0.6f, 14 * 0.6f, 0);
                    var raycast = Physics2D.Raycast(_board.transform.position + spawnPosition, Vector2.up * -1, 2, 256);
                    if (raycast.transform != null)
                    {
                        if (raycast.transform.CompareTag("Monster") || raycast.transform.CompareTag("Entity"))
                        {
                            var hitRow = (int)Mathf.Round(raycast.transform.localPosition.y / 0.6f);
                            // Row 13 occupied means the entry from above is blocked.
                            if (hitRow == 13)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            if (swipeGesture.Direction == Direction.Right)
            {
                if (y >= 0 && y <= 13)
                {
                    // A right swipe enters at column -1 on the press row.
                    spawnPosition = new Vector3(-0.6f, y * 0.6f, 0);
                    var raycast = Physics2D.Raycast(_board.transform.position + spawnPosition, Vector2.right, 2, 256);
                    if (raycast.transform != null)
                    {
                        if (raycast.transform.CompareTag("Monster") || raycast.transform.CompareTag("Entity"))
                        {
                            var hitColumn = (int)Mathf.Round(raycast.transform.localPosition.x / 0.6f);
                            if (hitColumn == 0)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            if (swipeGesture.Direction == Direction.Left)
            {
                if (y >= 0 && y <= 13)
                {
                    // 5.4 is 9 × 0.6, one cell to the right of column 8.
                    spawnPosition = new Vector3(5.4f, y * 0.6f, 0);
                    var raycast = Physics2D.Raycast(_board.transform.position + spawnPosition, Vector2.right * -1, 2, 256);
                    if (raycast.transform != null)
                    {
                        if (raycast.transform.CompareTag("Monster") || raycast.transform.CompareTag("Entity"))
                        {
                            var hitColumn = (int)Mathf.Round(raycast.transform.localPosition.x / 0.6f);
                            // Column 8 occupied blocks the entry from the right.
                            if (hitColumn == 8)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // Zero marks that no direction matched or the index was out of range. Every real entry
            // point lies outside the grid, so a valid spawn is never at the local origin.
            if (spawnPosition == Vector3.zero)
            {
                return;
            }

            // Pop throws on an empty stack; HasMonsters reports whether a monster is available.
            var monster = _monsters.Pop();
            // localPosition is relative to the board the monster was parented to in Allocate.
            monster.transform.localPosition = spawnPosition;
            monster.SetActive(true);

            var monsterComponent = monster.GetComponent<Monster>();
            monsterComponent.Move(swipeGesture.Direction);
        }

        public void Return(GameObject monster)
        {
            monster.SetActive(false);
            _monsters.Push(monster);
            // The far-off position is set after deactivation; the monster keeps its board parent.
            monster.transform.position = new Vector3(-20, -20);
        }
    }
}
