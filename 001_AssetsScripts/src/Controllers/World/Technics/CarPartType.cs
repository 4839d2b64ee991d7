/*
 * Kinds of car parts: fluids, belts, spark plugs, the body, and each wheel.
 */
namespace Assets.Scripts.Controllers.World.Technics
{
    public enum CarPartType
    {
        Oil,
        Belts,
        SparkPlugs,
        Gasoline,
        Body,
        FrontLeftWheel,
        FrontRightWheel,
        RearLeftWheel,
        RearRightWheel
    }
}
