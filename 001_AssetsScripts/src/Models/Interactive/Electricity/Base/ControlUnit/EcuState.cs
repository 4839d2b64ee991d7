/*
 * States a control unit reports; only Working lets switched-on lines power their consumers.
 */
namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public enum EcuState
    {
        None,
        NotEnoughFuel,
        NotEnoughPower,
        Working
    }
}
