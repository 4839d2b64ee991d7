/*
 * Kinds of construction object; ElevatorShaft is the only kind.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ConstructionObjectType
    {
        ElevatorShaft
    }
}
