/*
 * Wires the four life-stat views to the player's stats and starts the oxygen view.
 */
namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiPlayerLifeStatsView : UiBaseWidget
    {
        public UiChangingStatView HealthView;
        public UiChangingStatView HungerView;
        public UiChangingStatView ThirstView;
        public UiChangingStatView SleepView;
        public UiOxygenLevelView OxygenLevelView;

        // init life stats & oxygen controllers
        protected override void OnInitialize()
        {
            var playerVC = GameManager.LevelManager.Player;

            HealthView.Init(playerVC.PlayerStatsController.Health);
            HungerView.Init(playerVC.PlayerStatsController.Hunger);
            ThirstView.Init(playerVC.PlayerStatsController.Thirst);
            // The view named SleepView is bound to the Energy stat.
            SleepView.Init(playerVC.PlayerStatsController.Energy);
            
            OxygenLevelView.Init(playerVC);
        }
    }
}
