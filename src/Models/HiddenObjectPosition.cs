/*
 * Immutable destination point holding one world position fixed at construction.
 */
using UnityEngine;
using Misc;

namespace Models
{
    public class HiddenObjectPosition : IDestinationPoint
    {
        public Vector3 PointPosition { get; }

        public HiddenObjectPosition(Vector3 pointPosition)
        {
            PointPosition = pointPosition;
        }
    }
}
