/*
 * Builds the seven day models once, from two PlayerPrefs entries: the taken day numbers joined by
 * '|', and the date of the last take. A bonus is available on any calendar date other than that
 * stored date. When the week is fully taken and a new day has come, the constructor clears the
 * taken list so that the week starts again from day 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// The daily bonus week. One day can be taken per calendar day, in order; the taken days are
    /// the ones listed in PlayerPrefs "TakedDailyBonus". After the last day the week starts over.
    /// </summary>
    public class GiveawayManager
    {
        private const string TakedKey = "TakedDailyBonus";
        private const string LastBonusDateKey = "LastDailyBonusDate";

        private static readonly int[] Gifts = { 10, 20, 30, 40, 50, 75, 100 };

        public List<DailyBonusModel> DailyBonusesModels { get; private set; }

        public bool DailyBonusAvailable
        {
            // The dates are compared as local yyyy-MM-dd strings, so availability changes at local
            // midnight.
            get { return PlayerPrefs.GetString(LastBonusDateKey, string.Empty) != Today; }
            set
            {
                // Setting true clears the stored date, and setting false stamps today's date,
                // which blocks another take until tomorrow.
                PlayerPrefs.SetString(LastBonusDateKey, value ? string.Empty : Today);
                PlayerPrefs.Save();
            }
        }

        private static string Today
        {
            get { return DateTime.Today.ToString("yyyy-MM-dd"); }
        }

        public GiveawayManager()
        {
            var taken = new List<string>(PlayerPrefs.GetString(TakedKey, string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            // A full week with a bonus available resets the list; a full week already taken today
            // stays as it is until tomorrow.
            if (taken.Count >= Gifts.Length && DailyBonusAvailable)
            {
                PlayerPrefs.SetString(TakedKey, string.Empty);
                taken.Clear();
            }

            DailyBonusesModels = new List<DailyBonusModel>();
            for (int i = 0; i < Gifts.Length; i++)
            {
                var model = new DailyBonusModel { Day = i + 1, Gift = Gifts[i], State = DailyBonusState.Later };
                if (taken.Contains(model.Day.ToString()))
                {
                    model.State = DailyBonusState.Taked;
                }
                else if (model.Day == taken.Count + 1 && DailyBonusAvailable)
                {
                    model.State = DailyBonusState.Now;
                }
                DailyBonusesModels.Add(model);
            }
        }
    }
}
