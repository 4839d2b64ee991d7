/*
 * Buttons of the house elevator: up, down and stop.
 */
namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public enum HouseElevatorButtonType
    {
        Up,
        Down,
        Stop
    }
}
