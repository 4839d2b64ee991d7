/*
 * States of the house elevator, from stopped through moving to stopping.
 */
namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public enum HouseElevatorState
    {
        Stop,
        MovingUp,
        MovingDown,
        MovingToFloor,
        Stopping
    }
}
