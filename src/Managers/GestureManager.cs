/*
 * Turns a single press and release into a swipe event, using one touch on Android or the left
 * mouse button elsewhere. On press it records the start point in screen and world space and picks
 * a target with a zero-length 2D raycast at the world point. On release it derives a direction
 * from the start and end screen points and raises OnSwipeGesture with the target, the direction
 * and the world start point. The target field carries state between the two phases and is cleared
 * after each swipe, so a release with no picked target raises nothing. DetectGesture needs to be
 * called every frame, because it reads per-frame input state.
 */
using System;
using UnityEngine;

namespace Managers
{
    public sealed class GestureManager
    {
        /// <summary>
        /// Start point in screen pixels, measured against the end point on release.
        /// </summary>
        private Vector2 _beganMouseScreenPosition;
        /// <summary>
        /// The same start point in world space; it becomes the gesture's Position.
        /// </summary>
        private Vector2 _beganMouseWorldPosition;
        /// <summary>
        /// Object picked on press; null makes the next release do nothing.
        /// </summary>
        private GameObject _lastHitGameObject;

        public void DetectGesture()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                DetectTouchGestures();
            }
            else
            {
                DetectMouseGestures();
            }
        }

        private void DetectTouchGestures()
        {
            // Only a single finger counts. With two or more touches nothing is tracked, and an
            // earlier pick stays set until the next Began.
            if (Input.touchCount == 1)
            {
                var t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    // Cleared first, so a press that hits nothing leaves no stale target.
                    _lastHitGameObject = null;

                    _beganMouseScreenPosition = new Vector2(t.position.x, t.position.y);
                    _beganMouseWorldPosition = (Vector2)Camera.main.ScreenToWorldPoint(_beganMouseScreenPosition);

                    // A zero direction vector returns the colliders that overlap the point itself.
                    var hits = Physics2D.RaycastAll(_beganMouseWorldPosition, Vector2.zero);
                    // Selection rule: a lone Board or Entity hit is taken directly. Otherwise the
                    // loop keeps the last Entity it sees, but the first Monster wins and stops the
                    // scan. A lone Monster is therefore still picked through the loop, while a
                    // Board is picked only when it is the sole hit.
                    if (hits != null && hits.Length == 1 && (hits[0].transform.CompareTag("Board") || hits[0].transform.CompareTag("Entity")))
                    {
                        _lastHitGameObject = hits[0].transform.gameObject;
                    }
                    else if (hits != null && hits.Length > 0)
                    {
                        foreach (var hit in hits)
                        {
                            if (hit.transform.CompareTag("Entity"))
                            {
                                _lastHitGameObject = hit.transform.gameObject;
                            }
                            else if (hit.transform.CompareTag("Monster"))
                            {
                                _lastHitGameObject = hit.transform.gameObject;
                                break;
                            }
                        }
                    }
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    if (_lastHitGameObject == null)
                    {
                        return;
                    }
                    var endPos = new Vector2(t.position.x, t.position.y);
                    // Compares the distances of the two points from the screen origin, not the
                    // swipe length; the direction itself comes from the sign of the larger axis
                    // change.
                    var magnitude = endPos.magnitude - _beganMouseScreenPosition.magnitude;
                    // Equal distances, as for a tap that does not move, end the gesture with no
                    // event; the pick is then cleared on the next press.
                    if (Math.Abs(magnitude) == 0)
                    {
                        return;
                    }
                    // Up is only a default, because every branch below assigns dir.
                    var dir = Direction.Up;
                    if (magnitude > 0)
                    {
                        // The larger axis change picks horizontal or vertical, and its sign the way.
                        if (Mathf.Abs(endPos.x - _beganMouseScreenPosition.x) > Mathf.Abs(endPos.y - _beganMouseScreenPosition.y))
                        {
                            // Example: start (100,100) and end (40,110) give an x change of 60
                            // against 10 on y, and the smaller end x means Left.
                            dir = endPos.x < _beganMouseScreenPosition.x ? Direction.Left : Direction.Right;
                        }
                        else
                        {
                            dir = endPos.y < _beganMouseScreenPosition.y ? Direction.Down : Direction.Up;
                        }
                    }
                    else
                    {
                        // Uses the same axis test as the other branch, so the distance sign
                        // decides only which branch runs, not the result.
                        if (Mathf.Abs(endPos.x - _beganMouseScreenPosition.x) > Mathf.Abs(endPos.y - _beganMouseScreenPosition.y))
                        {
                            dir = endPos.x < _beganMouseScreenPosition.x ? Direction.Left : Direction.Right;
                        }
                        else
                        {
                            dir = endPos.y < _beganMouseScreenPosition.y ? Direction.Down : Direction.Up;
                        }
                    }

                    // Position is the world point where the press began, not where it ended.
                    var gesture = new SwipeGesture
                    {
                        GameObject = _lastHitGameObject,
                        Direction = dir,
                        Position = _beganMouseWorldPosition,
                    };

                    // Cleared before the event is raised, so handlers start from no pick.
                    _lastHitGameObject = null;
                    CallOnSwipeGesture(gesture);
                }

            }
        }

        private void DetectMouseGestures()
        {
            // Press handling is the same as in the touch path, using the mouse position instead.
            if (Input.GetMouseButtonDown(0))
            {
                _lastHitGameObject = null;

                _beganMouseScreenPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                _beganMouseWorldPosition = (Vector2)Camera.main.ScreenToWorldPoint(_beganMouseScreenPosition);

                var hits = Physics2D.RaycastAll(_beganMouseWorldPosition, Vector2.zero);
                if (hits != null && hits.Length == 1 && (hits[0].transform.CompareTag("Board") || hits[0].transform.CompareTag("Entity")))
                {
                    _lastHitGameObject = hits[0].transform.gameObject;
                }
                else if (hits != null && hits.Length > 0)
                {
                    foreach (var hit in hits)
                    {
                        if (hit.transform.CompareTag("Entity"))
                        {
                            _lastHitGameObject = hit.transform.gameObject;
                        }
                        else if (hit.transform.CompareTag("Monster"))
                        {
                            _lastHitGameObject = hit.transform.gameObject;
                            break;
                        }
                    }
                }
            }

            // This is not an else, so a press and a release in the same frame are both handled.
            // The release is then measured against the point just recorded, which gives equal
            // distances and no event.
            if (Input.GetMouseButtonUp(0))
            {
                if (_lastHitGameObject == null)
                {
                    return;
                }
                var endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                var magnitude = endPos.magnitude - _beganMouseScreenPosition.magnitude;
                if (Math.Abs(magnitude) == 0)
                {
                    return;
                }
                var dir = Direction.Up;
                if (magnitude > 0)
                {
                    // The real sign of the axis change decides the direction, in both branches.
                    if (Mathf.Abs(endPos.x - _beganMouseScreenPosition.x) > Mathf.Abs(endPos.y - _beganMouseScreenPosition.y))
                    {
                        if (_beganMouseScreenPosition.x > endPos.x)
                        {
                            dir = Direction.Left;
                        }
                        else
                        {
                            dir = Direction.Right;
                        }
                    }
                    else
                    {
                        // A tie between the axes falls into this vertical branch; for example, a
                        // move of +5 on x and -5 on y gives Down.
                        if (endPos.y < _beganMouseScreenPosition.y)
                        {
                            dir = Direction.Down;
                        }
                        else
                        {
                            dir = Direction.Up;
                        }

                    }
                }
                else
                {
                    if (Mathf.Abs(endPos.x - _beganMouseScreenPosition.x) > Mathf.Abs(endPos.y - _beganMouseScreenPosition.y))
                    {
                        dir = endPos.x < _beganMouseScreenPosition.x ? Direction.Left : Direction.Right;
                    }
                    else
                    {
                        dir = endPos.y < _beganMouseScreenPosition.y ? Direction.Down : Direction.Up;
                    }
                }

                var gesture = new SwipeGesture
                {
                    GameObject = _lastHitGameObject,

                    Direction = dir,
                    Position = _beganMouseWorldPosition,
                };

                _lastHitGameObject = null;
                CallOnSwipeGesture(gesture);
            }
        }

        /// <summary>
        /// Raises the event only when at least one handler is subscribed.
        /// </summary>
        private void CallOnSwipeGesture(SwipeGesture gesture)
        {
            if (OnSwipeGesture != null)
            {
                OnSwipeGesture(gesture);
            }
        }

        /// <summary>
        /// Raised once for each detected swipe.
        /// </summary>
        public event Action<SwipeGesture> OnSwipeGesture;

        /// <summary>
        /// Data for one swipe: the picked object, the direction, and where the press began in world
        /// space.
        /// </summary>
        public class SwipeGesture
        {
            public GameObject GameObject { get; set; }

            public Direction Direction { get; set; }

            public Vector2 Position { get; set; }
        }
    }
}
