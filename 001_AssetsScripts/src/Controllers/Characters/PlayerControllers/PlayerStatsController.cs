/*
 * Holds the player's vital stats and runs their per-frame rules. It loads Health, Hunger, Thirst,
 * Energy and O2Level from the "main_stats" JSON, drains health when needs hit zero, regenerates it
 * under conditions and drives sleep and death state. PlayerViewController calls IsPlayerActive
 * each frame and runs UpdateMainPlayerStats only when it returns true. Sleep and death lock
 * PlayerMovementController and switch the HUD screen mode through PlayerUiController, so that
 * controller must be linked first.
 */
using Assets.Scripts.Models.CharacterModelData;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerStatsController
    {
        public PlayerSkillsController Skills;
        public PlayerRatingsRuntimeController Ratings;
        public Dictionary<string, PlayerStatChanging> Stats;
        
        public PlayerStatChanging Health;
        public PlayerStatChanging Hunger;
        public PlayerStatChanging Thirst;
        public PlayerStatChanging Energy;
        public PlayerStatChanging O2Level;

        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Skills is built here, so ItemUsed and regeneration can rely on it.
        /// </summary>
        public PlayerStatsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
            Skills = new PlayerSkillsController(_gameManager);
            Ratings = new PlayerRatingsRuntimeController();
            BlueprintsData = new CharacterBlueprintsData();
            InitializeStats();
        }

        public CharacterBlueprintsData BlueprintsData { get; protected set; }
        public DateTime StartGameTime { get; set; }
        public TimeSpan TimeDiffSinceLastLogin { get; set; }
        public int TotalSecondsPlayed { get; set; }
        public int LastAirDropDay { get; set; }
        public bool NeedSpawnLootRocket { get; private set; }
        public int TotalInGameDays { get; set; }

        public bool IsUnderWater { get; set; }
        public bool IsDead { get; set; }
        public bool IsSleeping { get; private set; }

        private void InitializeStats()
        {
            Stats = new Dictionary<string, PlayerStatChanging>();
            // As with skills, a missing name among the five below throws when the dictionary is
            // indexed.
            var jsonStats = new JSONObject(_player.GameManager.ReferencesManager.References["PlayerStats"], -2, false, false);
            var dictStats = MyJsonHelper.ConvertToDictStringObject(jsonStats["main_stats"]);

            foreach (var stat in dictStats)
            {
                Stats[stat.Key] = new PlayerStatChanging();
                Stats[stat.Key].Initialize(stat.Value);
            }

            Health = Stats["Health"];
            Hunger = Stats["Hunger"];
            Thirst = Stats["Thirst"];
            Energy = Stats["Energy"];
            O2Level = Stats["O2Level"];
        }

        public void ItemUsed(ItemConsumable item)
        {
            Stats["Hunger"].UpdateStat(item.HungerEffect);
            Stats["Thirst"].UpdateStat(item.ThirstEffect);
            Stats["Health"].UpdateStat(item.HealthEffect);
            Stats["Energy"].UpdateStat(item.EnergyEffect);

            if (item.HealthEffect > 0)
            {
                // Medical skill grows with healing: an item with HealthEffect 20 adds 1 point.
                Skills.UpgradableStats["Medical"].AddPoints(item.HealthEffect*0.05f);
            }
        }

        //===============Обновляем основные данные

        public void UpdateMainPlayerStats(float deltaTime)
        {
            ////Выносливость
            Energy.UpdateOnTime(deltaTime);
            ////Голод (usual value - 100)
            Hunger.UpdateOnTime(deltaTime);
            ////Жажда (usual value - 100)
            Thirst.UpdateOnTime(deltaTime);

            // O2 drains at 4 per second and refills at 8 per second, so 100 lasts 25 s and refills
            // in 12.5 s. A refill can pass 100 by one frame's gain before the next call sets it
            // back.
            if (_player.PlayerStatsController.IsUnderWater)
            {
                if (O2Level.CurrentValue > 0)
                    O2Level.CurrentValue -= deltaTime*4f;
                else
                    O2Level.CurrentValue = 0;
            }
            else
            {
                if(O2Level.CurrentValue < 100)
                    O2Level.CurrentValue += deltaTime*8f;
                else
                    O2Level.CurrentValue = 100;
            }

            var someStatsIsZero = false;
            //Отнимаем жизни при плохом состоянии 
            if (Hunger.CurrentValue <= 0)
            {
                // Per minute, empty hunger costs 10% of max health, thirst 5% and oxygen 400%;
                // with max 100, no air drains about 6.7 per second.
                Health.CurrentValue -= deltaTime * Health.MaxValue * 0.1f / 60f;
                someStatsIsZero = true;
            }
            if (Thirst.CurrentValue <= 0)
            {
                Health.CurrentValue -= deltaTime * Health.MaxValue * 0.05f / 60f;
                someStatsIsZero = true;
            }
            
            if (O2Level.CurrentValue <= 0)
            {
                Health.CurrentValue -= deltaTime * Health.MaxValue * 4f / 60f;
                someStatsIsZero = true;
            }
            
            // Returning here skips regeneration. Once IsDead is set, IsPlayerActive stops further
            // calls, so death runs once from here.
            if (Health.CurrentValue <= 0)//Смерть
            {
                ProcessDeath();
                return;
            }
            //Отнимаем доп. жизни при плохом состоянии, добавляем при хорошем
            if (!someStatsIsZero && Health.CurrentValue < 50 && !_player.PlayerStatsController.IsDead)
            {
                // Healing works only below 50 and below this cap. If both skills report 0.5
                // progress, the cap is 5 + 20 = 25 and the rate is 2 + 4 = 6 per second.
                var maxRestoreVal = Skills.Strength.GetProgressToMax() * 10 + Skills.Medical.GetProgressToMax() * 40;
                if (Health.CurrentValue < maxRestoreVal)
                    Health.CurrentValue += deltaTime * (2f + Skills.Medical.GetProgressToMax() * 8f);
            }
        }

        //Вычисляет приблизительное количество Energy игрока до расчета - по прошедшему времени
        public void RefreshPlayerEnergy(TimeSpan timeSinceLastLogout, bool onBed)
        {
            // Offline energy is the elapsed seconds times the recovery rate, with a separate rate
            // on a bed.
            var commonParams = _gameManager.DataManager.CommonParameters;
            var speed = commonParams.EnergyRecoverySpeed;

            if (onBed)
                speed = commonParams.EnergyRecoverySpeedOnBed;

            Energy.UpdateStat(((float)timeSinceLastLogout.TotalSeconds) * speed);
        }

        public bool CheckSleepCondition()
        {
            //Если спим, убираем усталость, на экран выводим надпись, разблокируем экран когда заполнили 5 Energy
            if (IsSleeping)
            {
                // Sleep ends only once Energy exceeds 5; until then this returns true and the
                // player stays inactive.
                if (Energy.CurrentValue > 5f)
                {
                    IsSleeping = false;
                    _player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
                    _player.PlayerMovementController.Locked = false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckIfFellAsleep()
        {
            //Если засыпаем, выводим информацию на экран, блокируем движение и поворот
            if (Energy.CurrentValue <= 0 && !IsSleeping)
            {
                IsSleeping = true;
                _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Sleep");
                _player.PlayerMovementController.Locked = true;

                _gameManager.DisplayManager.ShowDialogView("FellAsleepDialog", null);

                return true;
            }

            return false;
        }

        public void MakeDamage(float damage)
        {
             // Damage is ignored at zero health, and the value is clamped so it never goes
             // negative.
             if (Health.CurrentValue > 0)
                {
                    _player.PlayerCameraFxController.CameraShaking.Shake();
                    _gameManager.SoundManager.PlayGameFx("player_hurt", 0f, 1f, false);
                    _player.PlayerUiController.ShowDamageEffect();
                    Health.CurrentValue -= damage;
                    if (Health.CurrentValue < 0)
                        Health.CurrentValue = 0;
                }

             // The IsDead guard keeps ProcessDeath from running again on repeated hits.
             if (Health.CurrentValue <= 0 && !IsDead)
             {
                 ProcessDeath();
             }
        }

        public void ProcessDeath()
        {
            IsDead = true;
            // The underwater loop is stopped because the death screen replaces the underwater
            // state.
            if (IsUnderWater)
                _gameManager.SoundManager.StopGameFx("underwater_sounds", 0f);
            _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Death");
            _player.PlayerMovementController.Locked = true;
            _player.PlayerCameraFxController.ShowDeathAnimation();
        }

        /// <summary>
        /// Order matters: death first, then a new fall into sleep, then an ongoing sleep, each
        /// ending the frame.
        /// </summary>
        public bool IsPlayerActive()
        {
            if (IsDead)
                return false;

            if (CheckIfFellAsleep())
                return false;

            if (CheckSleepCondition())
                return false;

            return true;
        }

        public void SetSpawnRocketState(bool needSpawn)
        {
            NeedSpawnLootRocket = needSpawn;
        }
    }
}
