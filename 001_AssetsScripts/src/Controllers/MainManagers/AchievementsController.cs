/*
 * Keeps achievement step counts in memory, keyed by achievement type. The constructor loads the
 * counts from JSON stored in PlayerPrefs, Increment changes only the memory, and
 * SaveLocalAchievements writes every count back and reports each one to the platform. Unlock and
 * ShowUI pass straight through to the platform.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Tools.WorkWithFiles;
using Stubs.Social;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Counts achievement steps locally; the counts are kept in PlayerPrefs and reported to the
    /// platform when the game is saved. Unlocks go to the platform at once.
    /// </summary>
    public class AchievementsController
    {
        private const string AchievementsKey = "Achievements";

        private readonly SocialPlatform _platform;
        private readonly Dictionary<AchievementType, int> _steps = new Dictionary<AchievementType, int>();

        public AchievementsController(SocialPlatform platform)
        {
            _platform = platform;
            if (PlayerPrefs.HasKey(AchievementsKey))
            {
                foreach (var node in new JSONObject(PlayerPrefs.GetString(AchievementsKey)).ConvertToDictStringObject())
                {
                    // Keys are parsed back to the enum by name, and Enum.Parse throws for a name
                    // that AchievementType does not have.
                    _steps[(AchievementType)Enum.Parse(typeof(AchievementType), node.Key)] = (int)node.Value.n;
                }
            }
        }

        public void Increment(AchievementType achievement, int amount)
        {
            int steps;
            // TryGetValue leaves steps at 0 for an untracked achievement, so a first Increment of
            // 3 stores 3.
            _steps.TryGetValue(achievement, out steps);
            _steps[achievement] = steps + amount;
        }

        public void Unlock(AchievementType achievement)
        {
            _platform.Unlock(achievement.ToString());
        }

        public void ShowUI()
        {
            _platform.ShowAchievementsUI();
        }

        public void SaveLocalAchievements()
        {
            var json = new JSONObject("{}");
            foreach (var pair in _steps)
            {
                json.AddField(pair.Key.ToString(), pair.Value);
                // Every stored count is reported on each save, not only the changed ones, and the
                // total reported is the running sum.
                _platform.ReportSteps(pair.Key.ToString(), pair.Value);
            }
            PlayerPrefs.SetString(AchievementsKey, json.ToString());
            PlayerPrefs.Save();
        }
    }
}
