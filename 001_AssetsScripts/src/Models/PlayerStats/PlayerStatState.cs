/*
 * Severity levels of a player stat, from Normal down to Zero.
 */
namespace Assets.Scripts.Models.PlayerStats
{
    public enum PlayerStatState
    {
        Normal,
        Low,
        Critical,
        Zero
    }
}
