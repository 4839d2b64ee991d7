namespace Assets.Scripts.Models.GameWorldData
{
    /// <summary>
    /// One month of the game year: its days (inclusive), temperatures and rain chance in percent.
    /// </summary>
    public class MonthData
    {
        public string Name;
        public int StartDay;
        public int EndDay;
        public float DayTemp;
        public float NightTemp;
        public float RainChance;

        public MonthData(JSONObject json)
        {
            Name = json["name"].str;
            StartDay = (int)json["start_day"].n;
            EndDay = (int)json["end_day"].n;
            DayTemp = json["day_temp"].n;
            NightTemp = json["night_temp"].n;
            RainChance = json["rain_chance"].n;
        }
    }
}
