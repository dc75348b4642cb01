/*
 * Tuning values for the stepmother character, kept as a ScriptableObject asset made from the
 * Config menu. The Range attributes clamp the Inspector sliders for wait time, turn speed, move
 * speeds, kill distance and vision angle.
 */
using UnityEngine;

namespace Config {
    [CreateAssetMenu(fileName = "StepmotherConfig", menuName = "Config/Stepmother config")]
    public class StepmotherConfig : ScriptableObject {
        [Range(0f, 60f)] public float PatrolPointWaitTime;
        [Range(0f, 100f)] public float RotatingSpeed;
        [Range(0f, 6f)] public float StartSpeed;
        [Range(0f, 6f)] public float PlayerInVisionSpeed;
        [Range(0.5f, 5f)] public float DistanceToKill;
        [Range(0f, 180f)] public float VisionAngle = 90f;

        public float DistanceToFeel = 6f;

        /// <summary>
        /// This value is not written into the asset, so it starts at 1 each time the object is
        /// created.
        /// </summary>
        [System.NonSerialized] public float SlowStepmother = 1f;
    }
}
