/*
 * Runs a house elevator along a stack of floors. UpdateFloorsData walks up the chain of
 * elevator-shaft constructions from the foundation, numbering floors 0 upward and collecting their
 * waypoints for the MovingObject base. Buttons set states through ChangeStateByButton, and floors
 * call the elevator through CallUpToFloor. Each waypoint arrival updates the current floor and
 * either sends the elevator one floor further or stops it. Moving up or down continues floor by
 * floor until the top or the ground floor, and Stopping halts at the next arrival.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MovementObjects;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public class HouseElevatorController : MovingObject
    {
        /// <summary>
        /// Keyed by FloorId, where 0 is the foundation floor and the highest key is _maxFloorId.
        /// </summary>
        public Dictionary<int, HouseElevatorFloor> Floors;
        public HouseElevatorState State;
        /// <summary>
        /// _currentFloorId is the last floor reached, or the target floor during a call.
        /// </summary>
        private int _maxFloorId, _currentFloorId;
        private ConstructionObject _elevatorFoundation;
        private HouseElevatorFloor _foundationFloor;
        private Transform _lastPlayerParent;
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Floors = new Dictionary<int, HouseElevatorFloor>();
            UpdateFloorsData();
            // Init should run only once: each call adds another handler, and each arrival would
            // then be handled twice.
            OnArriveWayPoint += OnTargetWaypointReached;
            State = HouseElevatorState.Stop;
        }
        /// <summary>
        /// Picks the floor whose waypoint is nearest by squared distance. Floors farther than about
        /// 3162 units (squared distance 10,000,000) are never picked, which leaves floor 0.
        /// </summary>
        private int SearchCurrentFloorId()
        {
            var dist = 10000000f;
            var floorId = 0;
            var pos = transform.position;
            foreach (var floor in Floors)
            {
                var newDist = (floor.Value.WayPoint.CachedTransform.position - pos).sqrMagnitude;
                if (newDist < dist)
                {
                    dist = newDist;
                    floorId = floor.Value.FloorId;
                }
            }
            return floorId;
        }
        /// <summary>
        /// If the waypoint matches no floor, _currentFloorId keeps its earlier value.
        /// </summary>
        private void OnTargetWaypointReached(WayPoint wayPoint)
        {
            foreach (var floor in Floors)
            {
                if (floor.Value.WayPoint.Equals(wayPoint))
                {
                    _currentFloorId = floor.Value.FloorId;
                    break;
                }
            }

            switch (State)
            {
                case HouseElevatorState.MovingUp:
                    // For example, with floors 0 to 3, reaching floor 2 while moving up sends the
                    // elevator on to 3, and reaching floor 3 stops it.
                    SetState(_currentFloorId == _maxFloorId ? HouseElevatorState.Stop : HouseElevatorState.MovingUp);
                    break;
                case HouseElevatorState.MovingDown:
                    SetState(_currentFloorId == 0 ? HouseElevatorState.Stop : HouseElevatorState.MovingDown);
                    break;
                case HouseElevatorState.MovingToFloor:
                    SetState(HouseElevatorState.Stop);
                    break;
                // Stopping issues no new move, so the elevator finishes its current leg and stops
                // on arrival.
                case HouseElevatorState.Stopping:
                    SetState(HouseElevatorState.Stop);
                    break;
            }
        }
        public void CallUpToFloor(HouseElevatorFloor targetFloor)
        {
            // The target becomes the current floor before the elevator arrives. The state is set
            // directly, without SetState.
            _currentFloorId = targetFloor.FloorId;
            State = HouseElevatorState.MovingToFloor;
            MoveTo(targetFloor.WayPoint);
        }
        public void ChangeStateByButton(HouseElevatorButtonType buttonType)
        {
            switch (buttonType)
            {
                case HouseElevatorButtonType.Up:
                    SetState(HouseElevatorState.MovingUp);
                    break;
                case HouseElevatorButtonType.Down:
                    SetState(HouseElevatorState.MovingDown);
                    break;
                case HouseElevatorButtonType.Stop:
                    // Pressing Stop has no effect when the elevator is already stopped or
                    // stopping.
                    if (State != HouseElevatorState.Stop && State != HouseElevatorState.Stopping)
                    {
                        SetState(HouseElevatorState.Stopping);
                    }
                    break;
            }
        }

        /// <summary>
        /// Moving up or down sends the elevator only one floor at a time. If the next floor would
        /// be past the top or below 0, neither the move nor the state change happens, so pressing
        /// Up on the top floor keeps the state Stop.
        /// </summary>
        private void SetState(HouseElevatorState newState)
        {
            var nextFloorId = 0;
            switch (newState)
            {
                case HouseElevatorState.MovingUp:
                    nextFloorId = _currentFloorId + 1;
                    if (nextFloorId <= _maxFloorId)
                    {
                        if (Floors.ContainsKey(nextFloorId))
                        {
                            MoveTo(Floors[nextFloorId].WayPoint);
                        }
                        State = HouseElevatorState.MovingUp;
                    }
                    break;

                case HouseElevatorState.MovingDown:
                    nextFloorId = _currentFloorId - 1;
                    if (nextFloorId >= 0)
                    {
                        if (Floors.ContainsKey(nextFloorId))
                        {
                            MoveTo(Floors[nextFloorId].WayPoint);
                        }
                        State = HouseElevatorState.MovingDown;
                    }
                    break;
                case HouseElevatorState.MovingToFloor:
                case HouseElevatorState.Stop:
                case HouseElevatorState.Stopping:
                    State = newState;
                    break;
            }
        }
        /// <summary>
        /// Rebuilds the floor list. The foundation is resolved on the first call and reused on
        /// later calls.
        /// </summary>
        private void UpdateFloorsData()
        {
            Floors.Clear();
            _maxFloorId = 0;
            if (_elevatorFoundation == null)
            {
                // The elevator must sit on a ConstructionCustomObject whose Parent is the
                // foundation construction.
                var foundationObject = gameObject.GetComponent<ConstructionCustomObject>();
                _elevatorFoundation = foundationObject.Parent;
                _foundationFloor = GetFloor(_elevatorFoundation);
                _foundationFloor.ElevatorController = this;
                _foundationFloor.FloorId = _maxFloorId;
            }
            Floors.Add(_foundationFloor.FloorId, _foundationFloor);
            var parentFloor  = _elevatorFoundation;
            ConstructionObject childFloor = null;
            // Each shaft placed on the previous floor becomes the next floor, so floor IDs follow
            // the stacking order until a floor has no shaft above it.
            while (true)
            {
                childFloor = parentFloor.GetObjectInPlacerType(ConstructionObjectType.ElevatorShaft);
                if (childFloor != null)
                {
                    _maxFloorId++;
                    var floor = GetFloor(childFloor);
                    floor.ElevatorController = this;
                    floor.FloorId = _maxFloorId;
                    Floors.Add(floor.FloorId, floor);
                    parentFloor = childFloor;
                }
                else
                {
                    break;
                }
            }
            var arrayWayPoints = new List<WayPoint>();
            foreach (var floor in Floors)
            {
                arrayWayPoints.Add(floor.Value.WayPoint);
            }
            // The base MovingObject moves between these waypoints.
            LinkedWayPoints = arrayWayPoints.ToArray();
            // Re-derives the current floor from the elevator's position after the list changes.
            _currentFloorId = SearchCurrentFloorId();
        }
        /// <summary>
        /// Adds a HouseElevatorFloor to the construction if it has none, with its waypoint at the
        /// construction.
        /// </summary>
        private HouseElevatorFloor GetFloor(ConstructionObject floorObj)
        {
            var floor = floorObj.GetComponent<HouseElevatorFloor>();
            if (floor == null)
            {
                floor = floorObj.gameObject.AddComponent<HouseElevatorFloor>();
                floor.WayPoint = floorObj.gameObject.AddComponent<WayPoint>();
                floor.Init(GameManager);
            }

            return floor;
        }
        /// <summary>
        /// Called by floors when a shaft is placed on them or a floor is destroyed.
        /// </summary>
        public void OnElevatorShaftChanged()
        {
            UpdateFloorsData();
        }        
    }
}
