// Stand-in for the ProCamera2D camera plug-in's shake extension, Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake:
// Shake(preset) moves the camera by a random offset that dies away over a short real-time duration.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance { get; private set; }

        /// <summary>
        /// Largest offset in world units of each shake preset, by preset index.
        /// </summary>
        public float[] presetStrengths = { 0.2f };
        public float duration = 0.3f;

        /// <summary>
        /// The offset now added to the camera position; ProCamera2D centres around it.
        /// </summary>
        internal Vector3 appliedOffset;
        float strength;
        float timeLeft;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public void Shake(int presetIndex)
        {
            strength = presetStrengths[presetIndex];
            timeLeft = duration;
        }

        void LateUpdate()
        {
            Vector3 offset = Vector3.zero;
            if (timeLeft > 0)
            {
                // Real time, so a shake in slow motion or pause still ends.
                timeLeft -= Time.unscaledDeltaTime;
                float amount = strength * Mathf.Max(timeLeft, 0f) / duration;
                offset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
            }
            transform.position += offset - appliedOffset;
            appliedOffset = offset;
        }
    }
}
