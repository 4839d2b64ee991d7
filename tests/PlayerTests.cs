/*
 * Checks the player in a running game: movement and falls, the needs and what restores them,
 * sleep, skills, oxygen under water, death and respawn, the bed, the clock with its weather, and
 * attacking. Each test calls NewGame, which stores the GameManager in the static field that Hud,
 * ClickSlot and Log read. The test then feeds input through TestGame and advances engine time
 * before reading stats, HUD text and screen modes.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.ShopUi;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Same Engine collection as the other scene tests, so they never overlap.
    /// </summary>
    [Collection("Engine")]
    public class PlayerTests
    {
        /// <summary>
        /// Static and replaced by each NewGame, so the helpers below are valid only after it runs.
        /// </summary>
        private static GameManager _game;

        private static UiGameScreenView Hud
        {
            get { return (UiGameScreenView)_game.DisplayManager.CurrentScreen; }
        }

        private static PlayerViewController NewGame()
        {
            _game = TestGame.StartNewGame();
            return _game.LevelManager.Player;
        }

        private static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// At the start of a game, slot 0 holds the knife and slot 1 the water.
        /// </summary>
        private static void ClickSlot(int slot)
        {
            TestGame.Click(Hud.QuickSlotsPanel.SlotsGrid.transform.GetChild(slot).gameObject);
        }

        /// <summary>
        /// The text last written to the centre info log, where refusals appear.
        /// </summary>
        private static string Log
        {
            get { return Hud.ScreenCenter.InfoLog.LogLabel.text; }
        }

        [Fact]
        public void KeysAndStickMoveTheLookIsLimitedAndLongFallsHurt()
        {
            var player = NewGame();
            var at = player.CachedTransform;
            // One second of walking ends between z 28.5 and 29.5. A second with Shift reaches 36.2
            // to 37.5, so the sprint covers 6.7 to 9 m.
            TestGame.Hold(KeyCode.W, 1f);
            Assert.InRange(at.position.z, 28.5f, 29.5f);
            Input.SetKey(KeyCode.LeftShift, true);
            TestGame.Hold(KeyCode.W, 1f);
            Input.SetKey(KeyCode.LeftShift, false);
            Assert.InRange(at.position.z, 36.2f, 37.5f);
            // Holding Space for 0.3 s lifts the player above y 1.8.
            TestGame.Hold(KeyCode.Space, 0.3f);
            Assert.True(at.position.y > 1.8f);
            // A large drag stops at a RotationY of 50, the look limit. The later drag with a
            // fourth argument moves the player on to z 44.5 to 46 without any harm.
            TestGame.Drag(1300f, 0f, 500f);
            Assert.Equal(50f, player.PlayerMovementController.RotationY);
            TestGame.Drag(300f, 0f, 200f, 1f);
            Assert.InRange(at.position.z, 44.5f, 46f);
            Assert.Equal(100f, player.PlayerStatsController.Health.CurrentValue);

            // Placed 31 m up and left to fall for 3 s, the player loses about half of the 100
            // health.
            at.position = new Vector3(40f, 31f, 25f);
            Engine.Run(3f);
            Assert.InRange(player.PlayerStatsController.Health.CurrentValue, 48f, 54f);
        }

        [Fact]
        public void NeedsDrainAndTheKitsFishAndWaterRestoreThem()
        {
            var player = NewGame();
            var stats = player.PlayerStatsController;
            // 600 s drain hunger to about 70, thirst to about 52 and energy to about 82.
            Engine.Run(600f, 1f);
            Assert.InRange(stats.Hunger.CurrentValue, 69.5f, 70.1f);
            Assert.InRange(stats.Thirst.CurrentValue, 51.5f, 52.1f);
            Assert.InRange(stats.Energy.CurrentValue, 81.7f, 82.1f);
            // Eating one can from slot 2 fills hunger and leaves 3 cans, and drinking from slot 1
            // lifts thirst by about 25.
            TestGame.ToQuickSlots(_game, "canned_food_fish");
            ClickSlot(2);
            ClickSlot(1);
            Assert.InRange(stats.Hunger.CurrentValue, 99.9f, 100f);
            Assert.InRange(stats.Thirst.CurrentValue, 76.5f, 77.1f);
            Assert.Equal(3, player.InventoryController.PlayerInventory.GetAmountResourceByName("canned_food_fish"));
        }

        [Fact]
        public void AnEmptyNeedShowsLowAndDrainsHealthToDeath()
        {
            var stats = NewGame().PlayerStatsController;
            var thirst = Hud.LifeStats.ThirstView;
            // After 1310 s health has lost about 5 and the thirst label shows its low colour.
            // After a drink, health holds for 60 s and the label turns white; 3000 s more end on
            // the death screen.
            Engine.Run(1310f, 1f);
            Assert.InRange(stats.Health.CurrentValue, 94.7f, 95.3f);
            Assert.Equal(thirst.LowColor, thirst.CurrentLevelLabel.color);
            ClickSlot(1);
            Engine.Run(60f, 1f);
            Assert.InRange(stats.Health.CurrentValue, 94.7f, 95.3f);
            Assert.Equal(Color.white, thirst.CurrentLevelLabel.color);
            Engine.Run(3000f, 1f);
            Assert.Equal("HUD_Death", Hud.ScreenMode);
        }

        [Fact]
        public void AtZeroEnergyThePlayerSleepsUntilAboveFive()
        {
            var player = NewGame();
            var stats = player.PlayerStatsController;
            // With energy cut by 99.5 it runs out within 20 s and the sleep screen opens.
            stats.Energy.UpdateStat(-99.5f);
            Engine.Run(20f, 1f);
            Assert.Equal("HUD_Sleep", Hud.ScreenMode);
            Assert.NotNull(Find<UiSleepView>());
            var hunger = stats.Hunger.CurrentValue;
            // Adding 5 does not wake the player yet, and hunger stays unchanged while asleep.
            stats.Energy.UpdateStat(5f);
            Engine.Run(1f);
            Assert.True(player.PlayerMovementController.Locked);
            Assert.Equal(hunger, stats.Hunger.CurrentValue);
            // In the shop opened from the sleep view, watching an ad and buying and using an
            // energy drink leave 5 coins and wake the player. The HUD returns to simple, movement
            // unlocks and the sleep view is gone.
            TestGame.Click(Find<UiSleepView>().OpenShopButton);
            var shop = Find<UiNewShopView>();
            TestGame.Click(shop.WatchAdButton);
            TestGame.Click(shop.MainCategoryButton);
            TestGame.Click(Object.FindObjectsOfType<ShopSlotController>().Single(slot => slot.SlotItem.Names[0] == "energy_drink").BuyAndUseButton);
            TestGame.Click(shop.CloseWindowButton);
            Engine.Run(1f);
            Assert.Equal(5, _game.GameMoney.GetMoneyAmount());
            Assert.Equal("HUD_Simple", Hud.ScreenMode);
            Assert.False(player.PlayerMovementController.Locked);
            Assert.Null(Find<UiSleepView>());
        }

        [Fact]
        public void SkillPointsLevelUpAndRaiseHealthRestored()
        {
            var player = NewGame();
            var stats = player.PlayerStatsController;
            // 95 damage leaves 5 health, which is still 5 after 3 s.
            player.MakeDamage(95f);
            Engine.Run(3f);
            Assert.Equal(5f, stats.Health.CurrentValue, 3);
            // 150 Strength points reach level 1. 1000 more bring health to about 10 over the next
            // 5 s, and 500 Medical points bring it to about 50 over another 5 s.
            stats.Skills.Strength.AddPoints(150f);
            Assert.Equal(1, stats.Skills.Strength.CurrentLevel.LevelId);
            stats.Skills.Strength.AddPoints(1000f);
            Engine.Run(5f);
            Assert.InRange(stats.Health.CurrentValue, 10f, 10.1f);
            stats.Skills.Medical.AddPoints(500f);
            Engine.Run(5f);
            Assert.InRange(stats.Health.CurrentValue, 49f, 50.4f);
        }

        [Fact]
        public void UnderTheSeaO2DrainsAndRefillsAbove()
        {
            var player = NewGame();
            var stats = player.PlayerStatsController;
            var oxygen = Hud.LifeStats.OxygenLevelView;
            // Turning and sprinting 18 s reaches the water; looking down and swimming 2 s goes
            // under.
            TestGame.Drag(1300f, 640f, 0f);
            Input.SetKey(KeyCode.LeftShift, true);
            TestGame.Hold(KeyCode.W, 18f);
            Assert.True(player.PlayerMovementController.InWaterMode);
            TestGame.Drag(1300f, 0f, -300f);
            TestGame.Hold(KeyCode.W, 2f);
            var o2 = stats.O2Level.CurrentValue;
            // Under water O2 falls 20 in 5 s, 4 a second, and the label shows it rounded out of
            // 100. After 20 s more, health has dropped.
            Engine.Run(5f);
            Assert.Equal(o2 - 20f, stats.O2Level.CurrentValue, 0);
            Assert.Equal(stats.O2Level.CurrentValue.ToString("0") + " / 100", oxygen.O2LevelLabel.text);
            Engine.Run(20f);
            Assert.True(stats.Health.CurrentValue < 100f);

            // Looking up and swimming out lifts O2 by 16 in 2 s, 8 a second.
            TestGame.Drag(1300f, 0f, 600f);
            TestGame.Hold(KeyCode.W, 2f);
            o2 = stats.O2Level.CurrentValue;
            Engine.Run(2f);
            Assert.False(stats.IsUnderWater);
            Assert.Equal(o2 + 16f, stats.O2Level.CurrentValue, 0);
        }

        [Fact]
        public void DeathScreenRespawnsForCoinsOrLoadsTheSave()
        {
            var player = NewGame();
            // The save is made after 1 s of walking, so loading it puts the player back at the z
            // that walk reaches.
            TestGame.Hold(KeyCode.W, 1f);
            TestGame.Click(Hud.OptionsButton);
            TestGame.Click(Find<UiIngameOptionsView>().SaveButton);
            TestGame.Click(Find<UiConfirmDialogView>().YesButton);
            TestGame.Hold(KeyCode.W, 1f);
            player.MakeDamage(150f);
            var dead = Find<UiDeadView>();
            // Respawning costs 100 coins. With none it is refused; with 150 it leaves 50, brings
            // the player back at 50 health and unlocks movement within 2 s.
            TestGame.Click(dead.RespawnNowButton);
            Assert.Equal("ui-not_enough_coins", Log);
            _game.GameMoney.WriteMoney(150, 150);
            TestGame.Click(dead.RespawnNowButton);
            Assert.Equal(50, _game.GameMoney.GetMoneyAmount());
            Assert.Equal(50f, player.PlayerStatsController.Health.CurrentValue);
            Assert.Equal("HUD_Simple", Hud.ScreenMode);
            Engine.Run(2f);
            Assert.False(player.PlayerMovementController.Locked);

            player.MakeDamage(150f);
            // Loading the save builds a new Player, which Until waits for.
            TestGame.Click(Find<UiDeadView>().LoadLastSaveButton);
            var loaded = TestGame.Until(() => _game.LevelManager.Player != player ? _game.LevelManager.Player : null);
            Assert.InRange(loaded.CachedTransform.position.z, 28.5f, 29.5f);
        }

        [Fact]
        public void MenuRespawnWorksOnceIn120Seconds()
        {
            var player = NewGame();
            // Walk, then respawn from the menu, twice. The second respawn comes within 120 s and
            // is refused with respawn_time_info, so the player ends where the second walk left
            // them.
            for (int i = 0; i < 2; i++)
            {
                TestGame.Hold(KeyCode.W, 2f);
                TestGame.Click(Hud.OptionsButton);
                TestGame.Click(Find<UiIngameOptionsView>().RespawnButton);
            }
            Assert.InRange(player.CachedTransform.position.z, 32.5f, 33.5f);
            Assert.Equal("respawn_time_info", Log);
            Assert.Equal("HUD_Simple", Hud.ScreenMode);
        }

        [Fact]
        public void BedSkipsHoursForCoinsOrSavesAndQuits()
        {
            var player = NewGame();
            var clock = _game.LevelManager.WorldController.GameTimeController;
            // Turns toward the bed and lowers energy by 80 before using it.
            TestGame.Drag(1300f, -417f, 0f);
            player.PlayerStatsController.Energy.UpdateStat(-80f);
            // Two passes, with 0 and then 100 coins. Half the bar picks 6 of 12 hours for 60
            // coins. The skip moves the cycle by coins*3: not at all without coins, and 300 with
            // 100, leaving 40 coins and full energy.
            for (int coins = 0; coins <= 100; coins += 100)
            {
                _game.GameMoney.WriteMoney(coins, coins);
                TestGame.Hold(KeyCode.E);
                var bed = Find<UiSleepOnBedView>();
                bed.ScrollBar.value = 0.5f;
                Assert.Equal("6/12 60", bed.HourLabel.text + " " + bed.PriceLabel.text);
                var cycle = clock.GetCurrentCycleTime();
                TestGame.Click(bed.SkipTimeButton);
                Assert.Equal(cycle + coins * 3f, clock.GetCurrentCycleTime(), 1);
            }
            // The not-enough-coins message from the zero-coin pass is still shown.
            Assert.Equal("ui-not_enough_coins", Log);
            Assert.Equal(40, _game.GameMoney.GetMoneyAmount());
            Assert.Equal(100f, player.PlayerStatsController.Energy.CurrentValue);

            // Choosing sleep instead writes save data and returns to the main menu.
            TestGame.Hold(KeyCode.E);
            TestGame.Click(Find<UiSleepOnBedView>().SleepButton);
            Assert.NotEmpty(_game.GameServerApi.User.SaveData);
            TestGame.Until(() => Find<UiMainMenuScreenView>());
        }

        [Fact]
        public void ClockDrivesWidgetAndSkyAndCatchesUpWithRain()
        {
            NewGame();
            var clock = _game.LevelManager.WorldController.GameTimeController;
            var widget = Hud.GameTime;
            // After 600 s the widget shows a fixed date, time and temperature, and the sky's hour
            // equals the clock's smooth day percent times 24.
            Engine.Run(600f, 1f);
            Assert.Equal("3 month-may 14 : 36 29 c", widget.DateLabel.text + " " + widget.TimeLabel.text + " " + widget.TemperatureLabel.text);
            Assert.Equal(clock.GetDayNightCycleSmoothPercent() * 24f, Find<TOD_Sky>().Cycle.Hour, 3);
            // 1200 s in, the day is 123. Adding 3*1200+600 real seconds moves three days on to 126
            // and 600 s further into the cycle, so one game day is 1200 real seconds.
            Engine.Run(600f, 1f);
            Assert.Equal(123, clock.GetCurrentGameDay());
            var cycle = clock.GetCurrentCycleTime();
            clock.AddRealTimeSeconds(3 * 1200 + 600);
            Assert.Equal(126, clock.GetCurrentGameDay());
            Assert.Equal(cycle + 600f, clock.GetCurrentCycleTime(), 1);

            var weather = _game.LevelManager.WorldController.WeatherManager;
            // Skips one day at a time, at most 200, until a weather event starts. Rain is falling
            // 60 s later, and the event is over 400 s after that.
            for (int day = 0; day < 200 && weather.CurrentWeatherEvent == null; day++)
            {
                clock.AddRealTimeSeconds(1200);
                Engine.Tick(TestGame.Frame);
            }
            Engine.Run(60f);
            Assert.True(weather.RainIntensity > 0f);
            Engine.Run(400f, 1f);
            Assert.Null(weather.CurrentWeatherEvent);
        }

        [Fact]
        public void AttackUnlessLockedOrBusyAndAutoAimToggles()
        {
            var player = NewGame();
            var aim = Hud.ModeButtons.AutoAimButton;
            ClickSlot(0);
            // Holding E starts a MeleeAttack, and holding it again while that runs keeps the same
            // action.
            TestGame.Hold(KeyCode.E);
            var swing = Assert.IsType<MeleeAttack>(player.CurrentPlayerAction);
            TestGame.Hold(KeyCode.E);
            Assert.Same(swing, player.CurrentPlayerAction);
            Engine.Run(1f);
            // While locked, neither an attack nor the auto-aim button does anything. Once
            // unlocked, the button turns auto-aim on and its background takes the active colour.
            player.LockMovement(true);
            TestGame.Hold(KeyCode.E);
            TestGame.Click(aim);
            Assert.Null(player.CurrentPlayerAction);
            Assert.False(player.WorldInteractionController.AutoAimMode);
            player.LockMovement(false);
            TestGame.Click(aim);
            Assert.True(player.WorldInteractionController.AutoAimMode);
            Assert.Equal(new Color(1f, 40 / 255f, 40 / 255f, 100 / 255f), aim.GetComponent<ButtonController>().BackgroundSprite.color);
            Assert.Empty(_game.DataManager.GameErrors);
        }
    }
}
