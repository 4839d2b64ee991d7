/*
 * Holds the game's version as a compile-time string constant.
 */
namespace Assets.Scripts.Controllers
{
    public static class GameVersionInfo
    {
        public const string CurrentVersion = "1.0.0";
    }
}
