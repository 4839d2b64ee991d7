namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// One day of the daily bonus week: its coins and whether it is taken, takeable now or later.
    /// </summary>
    public class DailyBonusModel
    {
        public int Day;
        public int Gift;
        public DailyBonusState State;
    }
}
