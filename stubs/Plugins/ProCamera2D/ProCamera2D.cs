// Stand-in for the ProCamera2D camera plug-in's main component, Com.LuisPedroFonseca.ProCamera2D.ProCamera2D: it
// keeps a list of camera targets and centres its camera on their weighted middle every LateUpdate.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        /// <summary>
        /// The camera of the loaded scenes; null when no live object has one.
        /// </summary>
        public static ProCamera2D Instance { get; private set; }

        /// <summary>
        /// A followed transform. The scripts always pass a duration of 0, so nothing eases: a target counts fully
        /// from when it is added until it is removed.
        /// </summary>
        class Target
        {
            public Transform transform;
            public float influenceH, influenceV;
            public Vector2 offset;
        }

        readonly List<Target> targets = new List<Target>();

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        /// <summary>
        /// Adding a transform that is already followed only updates its settings.
        /// </summary>
        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            Target target = targets.Find(t => t.transform == targetTransform);
            if (target == null)
            {
                target = new Target { transform = targetTransform };
                targets.Add(target);
            }
            target.influenceH = targetInfluenceH;
            target.influenceV = targetInfluenceV;
            target.offset = targetOffset;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            targets.RemoveAll(t => t.transform == targetTransform);
        }

        void LateUpdate()
        {
            Vector2 sum = Vector2.zero;
            Vector2 weights = Vector2.zero;
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                Target target = targets[i];
                // Destroyed transforms are dropped.
                if (!target.transform)
                {
                    targets.RemoveAt(i);
                    continue;
                }
                Vector2 point = (Vector2)target.transform.position + target.offset;
                sum += new Vector2(point.x * target.influenceH, point.y * target.influenceV);
                weights += new Vector2(target.influenceH, target.influenceV);
            }

            // Centred without the shake's offset, which is then put back, so both work together in
            // whichever order their LateUpdates run.
            ProCamera2DShake shake = GetComponent<ProCamera2DShake>();
            Vector3 shakeOffset = shake ? shake.appliedOffset : Vector3.zero;
            Vector3 position = transform.position - shakeOffset;
            if (weights.x > 0) position.x = sum.x / weights.x;
            if (weights.y > 0) position.y = sum.y / weights.y;
            transform.position = position + shakeOffset;
        }
    }
}
