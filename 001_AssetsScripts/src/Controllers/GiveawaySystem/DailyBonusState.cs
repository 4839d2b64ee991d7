/*
 * States of a bonus day: already taken, takeable now, or later.
 */
namespace Assets.Scripts.Controllers.GiveawaySystem
{
    public enum DailyBonusState
    {
        Taked,
        Now,
        Later
    }
}
