/*
 * One elevator stop, attached to a construction. Setting ElevatorController links this activator
 * to the elevator's HouseElevatorActivator, so activating the floor calls the elevator here. The
 * floor listens for constructions placed on it and asks the elevator to rebuild its floors when an
 * elevator-shaft placer is used. When destroyed, it removes the shaft placed on it and triggers
 * the same rebuild.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MovementObjects;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public class HouseElevatorFloor : InteractiveActivator
    {
        public int FloorId;
        public WayPoint WayPoint;
        private HouseElevatorController _elevatorController;
        private ConstructionObject _construction;
        /// <summary>
        /// The setter also sets LinkedObject, so the value must not be null.
        /// </summary>
        public HouseElevatorController ElevatorController
        {
            get
            {
                return _elevatorController;
            }
            set
            {
                _elevatorController = value;
                LinkedObject = value.GetComponent<HouseElevatorActivator>();
            }
        }
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            _construction = GetComponent<ConstructionObject>();
            if (_construction != null)
            {
                _construction.OnChildConstructionPlaced += OnChildConstructionPlaced;
            }
            // WayPoint must be assigned before Init. GetFloor in the elevator does this for floors
            // it adds.
            WayPoint.Init();
        }
        private void OnChildConstructionPlaced(ConstructionObject newChildConstruction,
                                               ConstructionPartPlacer constructionPartPlacer)
        {
            if (ElevatorController != null)
            {
                // Only placements through a placer that accepts elevator shafts change the floor
                // stack.
                if (constructionPartPlacer.ConnectableObjects.Contains(ConstructionObjectType.ElevatorShaft))
                {
                    ElevatorController.OnElevatorShaftChanged();
                }
            }

        }
        /// <summary>
        /// Unsubscribes first. It then destroys the shaft placed on this floor and asks the
        /// elevator to recount its floors.
        /// </summary>
        void OnDestroy()
        {
            if (_construction != null)
            {
                _construction.OnChildConstructionPlaced -= OnChildConstructionPlaced;
                var shaft = _construction.GetObjectInPlacerType(ConstructionObjectType.ElevatorShaft);
                if (shaft != null)
                {
                    shaft.DestroyConstructionObject();
                }
                if (ElevatorController != null)
                {
                    ElevatorController.OnElevatorShaftChanged();
                }
            }
        }
    }
}
