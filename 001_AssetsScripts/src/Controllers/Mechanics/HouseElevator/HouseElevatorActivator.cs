/*
 * Turns an activation from an elevator floor into a call that brings the assigned elevator to that
 * floor.
 */
using Assets.Scripts.Models;

namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public class HouseElevatorActivator : BaseActivatedObject
    {
        public HouseElevatorController Elevator;
        
        protected override void OnActivate(BaseActivator activator = null)
        {
            if (Elevator != null && activator != null)
            {
                // A direct cast, so an activator that is not a HouseElevatorFloor throws
                // InvalidCastException.
                var callFloor = (HouseElevatorFloor)activator;
                Elevator.CallUpToFloor(callFloor);
            }
        }
    }
}
