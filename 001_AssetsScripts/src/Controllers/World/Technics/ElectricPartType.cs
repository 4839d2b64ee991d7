/*
 * Kinds of electric parts: consumers, switches, Ecu, generator and fuel tank.
 */
namespace Assets.Scripts.Controllers.World.Technics
{
    public enum ElectricPartType
    {
        Consumer,
        SwitchableConsumer,
        Switch,
        Ecu,
        Generator,
        FuelTank
    }
}
