/*
 * Loads upgradable skills from the "skills" section of the PlayerStats reference JSON into
 * UpgradableStats by name, then keeps direct fields for eight known skills.
 */
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.Tools.WorkWithFiles;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerSkillsController
    {
        public Dictionary<string, PlayerStatUpgradable> UpgradableStats;

        public PlayerStatUpgradable Strength;
        public PlayerStatUpgradable Agility;
        public PlayerStatUpgradable Luck;
        public PlayerStatUpgradable Medical;
        public PlayerStatUpgradable Craft;
        public PlayerStatUpgradable Electronics;
        public PlayerStatUpgradable Mechanics;
        public PlayerStatUpgradable Farming;

        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// gameManager.LevelManager.Player is read here, so the player must be registered there
        /// before construction.
        /// </summary>
        public PlayerSkillsController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            InitSkillsData();
        }

        private void InitSkillsData()
        {
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>();
            var jsonSkills = new JSONObject(_gameManager.ReferencesManager.References["PlayerStats"], -2, false, false);
            var dictSkills = MyJsonHelper.ConvertToDictStringObject(jsonSkills["skills"]);

            // A duplicate key would overwrite the earlier entry; each value is passed to
            // PlayerStatUpgradable.Initialize.
            foreach (var stat in dictSkills)
            {
                UpgradableStats[stat.Key] = new PlayerStatUpgradable();
                UpgradableStats[stat.Key].Initialize(stat.Value);
            }

            // The dictionary indexer throws KeyNotFoundException if the JSON lacks any of these
            // names.
            Strength = UpgradableStats["Strength"];
            Agility = UpgradableStats["Agility"];
            Luck = UpgradableStats["Luck"];
            Medical = UpgradableStats["Medical"];
            Craft = UpgradableStats["Craft"];
            Electronics = UpgradableStats["Electronics"];
            Mechanics = UpgradableStats["Mechanics"];
            Farming = UpgradableStats["Farming"];
        }
    }
}
