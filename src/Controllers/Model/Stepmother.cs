using Config;
using Zenject;

namespace Controllers.Model
{
    /// <summary>
    /// The enemy's runtime flags; the tuning values are read live from the shared config asset.
    /// </summary>
    public class Stepmother
    {
        private readonly StepmotherConfig _config;

        [Inject]
        public Stepmother(StepmotherConfig config)
        {
            _config = config;
        }

        public bool IsPlayerDetectingNow { get; set; }
        public bool IsPlayerCathced { get; set; }
        public bool IsMoving { get; set; }
        public bool CanCatchPlayer { get; set; }
        public bool WasDetectPlayer { get; set; }

        public float PatrolPointWaitTime => _config.PatrolPointWaitTime;
        public float RotatingSpeed => _config.RotatingSpeed;
        public float VisionAngle => _config.VisionAngle;
    }
}
