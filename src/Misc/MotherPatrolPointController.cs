/*
 * Patrol point that registers itself with the injected patrol points manager when it wakes, after
 * the base wake-up logic runs.
 */
using Controllers.PatrolPoint;
using Managers;
using UnityEngine;
using Zenject;

namespace Misc
{
    public class MotherPatrolPointController : PatrolPointController
    {
        [Inject] private PatrolPointsManager _patrolPointsManager;

        protected override void OnAwake()
        {
            base.OnAwake();
            _patrolPointsManager.AddPoint(this);
        }
    }
}
