/*
 * Tweens its GameObject's position along one axis with LeanTween's easeShake, toward a target set
 * by the given direction. For example, Up tweens Y toward -amount. TutorialSceneController calls
 * it when a monster stops.
 */
using UnityEngine;
using Components.Game;

namespace Effects
{
    public class ShakeEffect : MonoBehaviour
    {
        public float amount = 0.05f;
        public float duration = 0.25f;

        public void Shake(Direction direction)
        {
            if (direction == Direction.Up)
            {
                LeanTween.moveY(gameObject, -amount, duration).setEase(LeanTweenType.easeShake);
            }
            else if (direction == Direction.Down)
            {
                LeanTween.moveY(gameObject, amount, duration).setEase(LeanTweenType.easeShake);
            }
            else if (direction == Direction.Left)
            {
                LeanTween.moveX(gameObject, amount, duration).setEase(LeanTweenType.easeShake);
            }
            else if (direction == Direction.Right)
            {
                LeanTween.moveX(gameObject, -amount, duration).setEase(LeanTweenType.easeShake);
            }
        }
    }
}
