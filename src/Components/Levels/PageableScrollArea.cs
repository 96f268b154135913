/*
 * Scrolls a horizontal strip of pages with the first touch. While the finger moves, the strip
 * follows it within fixed x limits; when the finger lifts, the strip snaps to a page in the
 * direction of the last move. Page p lies at world x -5p: MoveToPage tweens there and
 * MoveToPageNoAnimation jumps there. Both clamp the page to minPage..maxPage and raise
 * OnMoveToPage with the result.
 */
using System;
using UnityEngine;

namespace Components.Levels
{
    public class PageableScrollArea : MonoBehaviour
    {
        /// <summary>
        /// Raised with the page index after each move finishes; Pages uses it to update its dots.
        /// </summary>
        public event Action<Int32> OnMoveToPage;

        public Int32 page;
        public Int32 minPage;
        public Int32 maxPage;
        /// <summary>
        /// Scales the touch delta in pixels to world units, e.g. a 20-pixel move at 0.1 shifts the
        /// strip 2 units.
        /// </summary>
        public float speed = 0.1f;
        private Boolean _isTouched;
        private ScrollDirection _direction;
        private float _startX;

        public void Update()
        {
            if (Input.touchCount == 0)
            {
                return;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                _startX = transform.position.x;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                var deltaX = Input.GetTouch(0).deltaPosition.x;

                // A finger moving left scrolls toward higher page numbers and is recorded as
                // Right. A frame with no horizontal change resets the direction to None, which
                // later cancels the snap.
                if (deltaX < 0)
                {
                    _direction = ScrollDirection.Right;
                }
                else if (deltaX > 0)
                {
                    _direction = ScrollDirection.Left;
                }
                else
                {
                    _direction = ScrollDirection.None;
                }

                transform.Translate(deltaX*speed, 0, 0);

                // Keeps the strip between x -16 and x 1 while dragging.
                if (transform.position.x < -16)
                {
                    var v = transform.position;
                    v.x = -16;

                    transform.position = v;
                }

                if (transform.position.x > 1)
                {
                    var v = transform.position;
                    v.x = 1;

                    transform.position = v;
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Past either end, the strip is also sent to page 0 or maxPage before the
                // directional snap below.
                if (transform.position.x > 0)
                {
                    MoveToPage(0);
                }

                if (transform.position.x < -15)
                {
                    MoveToPage(maxPage);
                }

                // Gives the page as a fraction, e.g. x -7 gives 1.4. Right rounds up to 2, Left
                // rounds down to 1, and None leaves the strip where it stopped.
                var targetPage = transform.position.x/-5;

                switch (_direction)
                {
                    case ScrollDirection.Right:
                        targetPage = (int) Math.Ceiling(targetPage);
                        break;
                    case ScrollDirection.Left:
                        targetPage = (int) Math.Floor(targetPage);
                        break;
                    default:
                        return;
                }

                // The snap target is clamped to pages 0 and maxPage.
                if (targetPage < 0)
                {
                    targetPage = 0;
                }

                if (targetPage > maxPage)
                {
                    targetPage = maxPage;
                }

                MoveToPage((int) targetPage);
            }
        }

        public void MoveToPage(Int32 p)
        {
            if (p < minPage)
            {
                page = minPage;
            }
            else if (p > maxPage)
            {
                page = maxPage;
            }
            else
            {
                page = p;
            }

            // The callback reads the page field when the tween ends, so a newer call made before
            // then reports its own page.
            LeanTween.moveX(gameObject, -(page*5f), 0.5f).setOnComplete(() =>
            {
                OnOnMoveToPage(page);
            });
        }

        public void MoveToPageNoAnimation(Int32 p)
        {
            if (p < minPage)
            {
                page = minPage;
            }
            else if (p > maxPage)
            {
                page = maxPage;
            }
            else
            {
                page = p;
            }

            // Page p sits at world x -5p, wherever the area is now.
            var v = gameObject.transform.position;
            v.x = -(page*5f);
            gameObject.transform.position = v;
            OnOnMoveToPage(page);
        }

        protected virtual void OnOnMoveToPage(int page)
        {
            var handle = OnMoveToPage;
            if (handle != null)
            {
                handle(page);
            }
        }

        private enum ScrollDirection
        {
            None,
            Left,
            Right
        }
    }
}
