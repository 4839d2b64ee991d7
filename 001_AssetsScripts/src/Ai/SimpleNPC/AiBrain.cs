using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ai.SimpleNPC
{
    /// <summary>
    /// An NPC's patrol: it walks to each of PatrolWaypoints in turn and starts over after the
    /// last.
    /// </summary>
    public class AiBrain
    {
        private int _waypointIndex;

        public List<Vector3> PatrolWaypoints { get; set; }

        /// <summary>
        /// The position after moving step toward the current waypoint.
        /// </summary>
        public Vector3 Patrol(Vector3 position, float step)
        {
            if (PatrolWaypoints == null || PatrolWaypoints.Count == 0)
            {
                return position;
            }

            _waypointIndex %= PatrolWaypoints.Count;
            var waypoint = PatrolWaypoints[_waypointIndex];
            var newPosition = Vector3.MoveTowards(position, waypoint, step);
            if (newPosition == waypoint)
            {
                _waypointIndex++;
            }
            return newPosition;
        }
    }
}
