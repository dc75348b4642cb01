/*
 * Keeps the stepmother's patrol points, added as each point wakes, and picks the next one. Random
 * picks skip the point returned last time, which every random pick stores in _lastPatrolPoint. The
 * nearest-point query scans only points at one location.
 */
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using Misc;
using UnityEngine;
using Zenject;

namespace Managers
{
    public class PatrolPointsManager
    {
        private List<MotherPatrolPointController> _patrolPoints = new List<MotherPatrolPointController>();
        
        private MotherPatrolPointController _lastPlayerSawPoint;
        
        private MotherPatrolPointController _lastPatrolPoint;
        
        public void AddPoint(MotherPatrolPointController point)
        {
            // The point named "LastPlayerSawPoint" is left out of the patrol list.
            if ("LastPlayerSawPoint" == point.name)
            {
                Debug.LogWarning(_lastPlayerSawPoint == point);
                return;
            }
            
            _patrolPoints.Add(point);
        }

        public List<MotherPatrolPointController> GetAllPatrolPoints()
        {
            return _patrolPoints;
        }
        
        public MotherPatrolPointController GetRandomPatrolPoint()
        {
            if (_patrolPoints.Count < 2)
            {
                throw new RuntimeException("You have less than 2 mother patrol points");
            }
            return _lastPatrolPoint = GetRandomPoint();
        }

        private MotherPatrolPointController GetRandomPoint()
        {
            // Integer Random.Range excludes its upper bound, so idx runs from 0 to Count-2,
            // matching the Count-1 points left once the last point is removed. Example: points A,
            // B, C and D with B last give idx 0 to 2 over A, C and D.
            int idx = Random.Range(0, _patrolPoints.Count - 1); 
            return _lastPatrolPoint = _patrolPoints.Where(x => x != _lastPatrolPoint).ElementAt(idx);
        }

        public MotherPatrolPointController GetRandomPatrolPointExcept(Location exceptLocation)
        {
            var withoutLast = _patrolPoints.Where(x => x != _lastPatrolPoint && x.Location != exceptLocation).ToList();;
            // At least one point must remain after the filter, or indexing the empty list throws.
            var idx = Random.Range(0, withoutLast.Count);
            return _lastPatrolPoint = withoutLast[idx];
        }

        public MotherPatrolPointController GetNearestPatrollPoint(Location atLocation, Vector3 position)
        {
            MotherPatrolPointController result = null;
            float len = 0;
            foreach (var point in GetAllPatrolPoints())
            {
                if (point.Location == atLocation)
                {
                    var dist = (point.PointPosition - position).magnitude;
                    // Ties keep the earlier point, since only a strictly smaller distance replaces
                    // it; with no point at the location the result is null.
                    if (result == null || dist < len)
                    {
                        result = point;
                        len = dist;
                    }
                }
            }

            return result;
        }
    }
}
