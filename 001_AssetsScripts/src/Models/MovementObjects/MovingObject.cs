/*
 * Moves the object toward one WayPoint at a time. A subclass sets the target with MoveTo, and
 * Update steps toward it each frame. On arrival, Update clears the target and raises
 * OnArriveWayPoint with the point reached.
 */
using System;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    /// <summary>
    /// An object that travels between its LinkedWayPoints at Speed, one target at a time, and
    /// reports each arrival.
    /// </summary>
    public class MovingObject : MonoBehaviour
    {
        public float Speed = 2f;
        public WayPoint[] LinkedWayPoints;

        private WayPoint _target;

        protected GameManager GameManager { get; private set; }

        public event Action<WayPoint> OnArriveWayPoint;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        protected void MoveTo(WayPoint target)
        {
            _target = target;
        }

        void Update()
        {
            if (_target == null)
            {
                return;
            }

            var targetPosition = _target.CachedTransform.position;
            // Each step is Speed times frame time: 2 units per second at 0.02 s per frame moves
            // 0.04. MoveTowards never overshoots, so the exact position is reached.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Speed * Time.deltaTime);
            if (transform.position == targetPosition)
            {
                var reached = _target;
                // The target is cleared before the event, so a handler can call MoveTo for the
                // next point without that target being wiped.
                _target = null;
                if (OnArriveWayPoint != null)
                {
                    OnArriveWayPoint(reached);
                }
            }
        }
    }
}
