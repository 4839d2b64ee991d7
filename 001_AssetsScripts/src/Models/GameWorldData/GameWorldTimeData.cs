/*
 * Builds the game calendar from JSON once, at construction. It reads the number of days in a year
 * and creates one MonthData for each element of the months array, kept in the array's order.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.GameWorldData
{
    /// <summary>
    /// The game calendar from the GameWorldTimeData reference.
    /// </summary>
    public class GameWorldTimeData
    {
        public int DaysInYear;
        public List<MonthData> MonthsData;

        public GameWorldTimeData(JSONObject json)
        {
            DaysInYear = (int)json["days_in_year"].n;
            MonthsData = new List<MonthData>();
            foreach (var month in json["months"].list)
            {
                MonthsData.Add(new MonthData(month));
            }
        }
    }
}
