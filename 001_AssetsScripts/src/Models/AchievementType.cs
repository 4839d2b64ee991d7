/*
 * Enumerates the achievement kinds that other code refers to by value.
 */
namespace Assets.Scripts.Models
{
    public enum AchievementType
    {
        Lumberjack,
        Miner,
        Richman
    }
}
