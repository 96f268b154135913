using UnityEngine;

namespace Effects
{
    public class PulseEffect : MonoBehaviour
    {
        // Nombre: Pulse
        // Asunto: Hace que el boton haga un efecto el cual hacepeuqueño y grande
        // Dato: Pulsa hace que el boton se haga pequeño y luego grande
        public Vector3 amount;
        public float duration;

        public void Pulse()
        {

            // easeShake brings the object back toward its starting scale, so it swells or shrinks
            // and then settles.
            LeanTween.scale(gameObject, amount, duration).setEase( LeanTweenType.easeShake);
        }
        
    }
}
