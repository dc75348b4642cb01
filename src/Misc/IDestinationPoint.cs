/*
 * A target known only by a Vector3; PatrolPointController gives its transform's position.
 */
using UnityEngine;

namespace Misc
{
    public interface IDestinationPoint
    {
        Vector3 PointPosition { get; }
    }
}
