// Stand-in for the platform's social service: achievements, ratings boards and their UI (the service is absent).
using System.Collections.Generic;

namespace Stubs.Social
{
    /// <summary>Keeps achievement progress and board scores, and counts how often its UI was opened.</summary>
    public class SocialPlatform
    {
        public bool Authenticated = true;
        public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public int AchievementsUiOpened;
        public int RatingsUiOpened;

        public void ReportSteps(string achievementId, int steps)
        {
            AchievementSteps[achievementId] = steps;
        }

        public void Unlock(string achievementId)
        {
            UnlockedAchievements.Add(achievementId);
        }

        public void ReportScore(string boardId, long score)
        {
            Scores[boardId] = score;
        }

        public void ShowAchievementsUI()
        {
            AchievementsUiOpened++;
        }

        public void ShowRatingsUI()
        {
            RatingsUiOpened++;
        }
    }
}
