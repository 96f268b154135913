/*
 * Drives one sliding game piece on a 2D physics body. Start registers it with whichever scene
 * controller exists, Move launches it in one of four directions at a fixed speed, and FixedUpdate
 * watches for it to halt or to leave the play area. A halt ends in StopMoving, which freezes the
 * body and snaps its position, followed by a blink, a star check and a finished check on the
 * controller. Leaving the area ends in StopMoving and an out-of-bounds report. Every controller
 * call prefers the level controller and falls back to the tutorial controller when no level
 * controller instance exists.
 */
using Managers;
using UnityEngine;

namespace Components.Game
{
    public class Monster : MonoBehaviour
    {
        /// <summary>
        /// Velocity magnitude that Move puts on the body; all four directions use the same value.
        /// </summary>
        public float speed;
        /// <summary>
        /// Last direction passed to Move; FixedUpdate reads it to choose which bound to test.
        /// </summary>
        public Direction direction;
        /// <summary>
        /// Guards against repeats: Move does nothing while in Move, and StopMoving does nothing
        /// while in Stop.
        /// </summary>
        private MonsterState _currentState = MonsterState.Stop;
        private Animator _animator;

        public void Start()
        {
            _animator = GetComponent<Animator>();

            // The level controller wins when both instances exist; with neither, the monster is
            // not registered anywhere.
            if (Controllers.LevelSceneController.Instance != null)
            {
                Controllers.LevelSceneController.Instance.Monsters.Add(this);
            }
            else if (Controllers.TutorialSceneController.Instance != null)
            {
                Controllers.TutorialSceneController.Instance.Monsters.Add(this);
            }
        }

        /// <summary>
        /// Plays the blink trigger and reschedules itself 10 seconds later, so after the first halt
        /// the monster keeps blinking every 10 seconds. Cancelling first keeps only one pending
        /// call when a new halt happens while one is already scheduled.
        /// </summary>
        private void Blink()
        {
            CancelInvoke("Blink");
            _animator.SetTrigger("Blink");
            Invoke("Blink",10);
        }

        public void Move(Direction d)
        {
            // The direction is stored before the guard, so a call while already moving changes
            // which bound FixedUpdate tests but leaves the velocity as it was.
            direction = d;
            if (direction == Direction.None || _currentState == MonsterState.Move)
            {
                return;
            }

            BlockMonsters.Instance.AchievementManager.MonsterHospital();
            // Cleared on every launch; only CheckIfIsOnStar sets it again, after the next halt.
            IsOnStar = false;
            _currentState = MonsterState.Move;
            // Undoes the kinematic flag set by StopMoving, so physics moves and collides the body
            // again.
            rigidbody2D.isKinematic = false;

            if (Controllers.LevelSceneController.Instance != null)
            {
                Controllers.LevelSceneController.Instance.MonsterIsMoving(gameObject);
            }
            else if (Controllers.TutorialSceneController.Instance != null)
            {
                Controllers.TutorialSceneController.Instance.MonsterIsMoving(gameObject);
            }

            // Exactly one axis gets the speed; e.g. speed 5 moving Left gives velocity (-5, 0).
            if (direction == Direction.Up)
            {
                rigidbody2D.velocity = new Vector2(0, speed);
            }
            if (direction == Direction.Down)
            {
                rigidbody2D.velocity = new Vector2(0, -speed);
            }
            if (direction == Direction.Right)
            {
                rigidbody2D.velocity = new Vector2(speed, 0);
            }
            if (direction == Direction.Left)
            {
                rigidbody2D.velocity = new Vector2(-speed, 0);
            }
        }

        public void StopMoving()
        {
            if(_currentState == MonsterState.Stop)
            {
                return;
            }
            // Zeroing the velocity and making the body kinematic keep physics from moving it any
            // further after the stop.
            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.isKinematic = true;
            _currentState = MonsterState.Stop;
            Vector3 v = transform.localPosition;
            // Snaps to one decimal place, e.g. 2.4997 becomes 2.5; CheckIfIsOnStar compares these
            // snapped values with exact equality.
            v.x = (float) System.Math.Round(v.x, 1);
            v.y = (float) System.Math.Round(v.y, 1);
            transform.localPosition = v;

            if (Controllers.LevelSceneController.Instance != null)
            {
                Controllers.LevelSceneController.Instance.MonsterIsNotMoving(gameObject);
            }
            else if (Controllers.TutorialSceneController.Instance != null)
            {
                Controllers.TutorialSceneController.Instance.MonsterIsNotMoving(gameObject);
            }
        }

        /// <summary>
        /// Runs only while moving. A zero velocity means the body has come to rest; otherwise each
        /// direction has its own world-space limit, and crossing it stops the monster and reports
        /// it out of bounds.
        /// </summary>
        public void FixedUpdate()
        {
            if (_currentState == MonsterState.Move)
            {
                if (rigidbody2D.velocity == Vector2.zero)
                {
                    // StopMoving must run before CheckIfIsOnStar, because the star check relies on
                    // the snapped position.
                    StopMoving();

                    if (Controllers.LevelSceneController.Instance != null)
                    {
                        Controllers.LevelSceneController.Instance.MonsterIsNotMoving(gameObject);
                    }
                    else if (Controllers.TutorialSceneController.Instance != null)
                    {
                        Controllers.TutorialSceneController.Instance.MonsterIsNotMoving(gameObject);
                    }

                    Blink();
                    CheckIfIsOnStar();

                    if (Controllers.LevelSceneController.Instance != null)
                    {
                        Controllers.LevelSceneController.Instance.CheckIfFinished();
                    }
                    else if (Controllers.TutorialSceneController.Instance != null)
                    {
                        Controllers.TutorialSceneController.Instance.CheckIfFinished();
                    }
                }
                else
                {
                    if (direction == Direction.Right)
                    {
                        // Example: moving Right and reaching x = 4.81 stops the monster and
                        // reports it. The limits are 4.8 right, -1 left, 8.4 up and -1 down, all
                        // in world space, and this path skips the blink, star and finished checks.
                        if (transform.position.x > 4.8f)
                        {
                            StopMoving();

                            if (Controllers.LevelSceneController.Instance != null)
                            {
                                Controllers.LevelSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                            else if (Controllers.TutorialSceneController.Instance != null)
                            {
                                Controllers.TutorialSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                        }
                    }
                    if (direction == Direction.Left)
                    {
                        if (transform.position.x < -1)
                        {
                            StopMoving();

                            if (Controllers.LevelSceneController.Instance != null)
                            {
                                Controllers.LevelSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                            else if (Controllers.TutorialSceneController.Instance != null)
                            {
                                Controllers.TutorialSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                        }
                    }
                    if (direction == Direction.Up)
                    {
                        if (transform.position.y > 8.4f)
                        {
                            StopMoving();

                            if (Controllers.LevelSceneController.Instance != null)
                            {
                                Controllers.LevelSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                            else if (Controllers.TutorialSceneController.Instance != null)
                            {
                                Controllers.TutorialSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                        }
                    }
                    if (direction == Direction.Down)
                    {
                        if (transform.position.y < -1)
                        {
                            StopMoving();

                            if (Controllers.LevelSceneController.Instance != null)
                            {
                                Controllers.LevelSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                            else if (Controllers.TutorialSceneController.Instance != null)
                            {
                                Controllers.TutorialSceneController.Instance.MonsterOutOfBounds(gameObject);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the controller's star transforms for one whose local x and y exactly equal the
        /// monster's; z is ignored. It only ever sets IsOnStar to true and relies on Move to clear
        /// it.
        /// </summary>
        private void CheckIfIsOnStar()
        {
            if (Controllers.LevelSceneController.Instance != null)
            {
                foreach (Transform star in Controllers.LevelSceneController.Instance.Stars)
                {
                    if (star.transform.localPosition.x != transform.localPosition.x || star.transform.localPosition.y != transform.localPosition.y)
                    {
                        continue;
                    }
                    IsOnStar = true;
                    break;
                }
            }
            else if (Controllers.TutorialSceneController.Instance != null)
            {
                foreach (Transform star in Controllers.TutorialSceneController.Instance.Stars)
                {
                    if (star.transform.localPosition.x != transform.localPosition.x || star.transform.localPosition.y != transform.localPosition.y)
                    {
                        continue;
                    }
                    IsOnStar = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Only a circle collider on an object tagged Monster counts, so any other collider on that
        /// object is rejected.
        /// </summary>
        public static bool IsMonster(Collider2D other)
        {
            return other.transform.gameObject.tag == "Monster" && other is CircleCollider2D;
        }

        /// <summary>
        /// True only after a halt that ended on a star's exact position, until the next Move.
        /// </summary>
        public bool IsOnStar { get; private set; }

        private enum MonsterState
        {
            Stop,
            Move
        }
    }
}
