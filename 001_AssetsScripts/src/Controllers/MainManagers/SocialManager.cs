/*
 * Creates one SocialPlatform in the constructor and gives that same instance to the achievements
 * and ratings controllers.
 */
using Stubs.Social;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Connects achievements and ratings to the platform's social service.
    /// </summary>
    public class SocialManager
    {
        public SocialPlatform Platform { get; private set; }
        public AchievementsController AchievementsController { get; private set; }
        public RatingsController RatingsController { get; private set; }

        public SocialManager(GameManager gameManager)
        {
            Platform = new SocialPlatform();
            AchievementsController = new AchievementsController(Platform);
            RatingsController = new RatingsController(gameManager, Platform);
        }
    }
}
