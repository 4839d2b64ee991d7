/*
 * Keeps six rating counters as JSON under the "Ratings" key in PlayerPrefs.
 * DeserializeRatingsToModel copies the stored counters into the current player's runtime ratings.
 * SaveLocalRatings writes them back and reports each one to the platform as a score. The player is
 * always read through the level manager at call time, so these calls need a player in the level.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Stubs.Social;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// The player's rating counters, kept in PlayerPrefs between games and reported to the
    /// platform's boards on save. Without a signed-in platform user the in-game panel is shown.
    /// </summary>
    public class RatingsController
    {
        private const string RatingsKey = "Ratings";
        private const string RatingsPanel = "RatingsPanel";

        private readonly GameManager _gameManager;
        private readonly SocialPlatform _platform;

        public RatingsController(GameManager gameManager, SocialPlatform platform)
        {
            _gameManager = gameManager;
            _platform = platform;
        }

        /// <summary>
        /// Loads the stored counters into the player that was just created.
        /// </summary>
        public void DeserializeRatingsToModel()
        {
            // On a first run nothing is stored, and the player's counters keep whatever values
            // they already had.
            if (!PlayerPrefs.HasKey(RatingsKey))
            {
                return;
            }
            var json = new JSONObject(PlayerPrefs.GetString(RatingsKey));
            PlayerRatingsRuntimeController ratings = _gameManager.LevelManager.Player.PlayerStatsController.Ratings;
            // Counts are truncated from the JSON number to int, while walked and drived stay
            // float; the keys read here must match the ones written in SaveLocalRatings.
            ratings.PlayerHunted = (int)json["hunted"].n;
            ratings.PlayerMined = (int)json["mined"].n;
            ratings.PlayerWalked = json["walked"].n;
            ratings.PlayerBuilded = (int)json["builded"].n;
            ratings.PlayerFarmed = (int)json["farmed"].n;
            ratings.PlayerDrived = json["drived"].n;
        }

        public void SaveLocalRatings()
        {
            PlayerRatingsRuntimeController ratings = _gameManager.LevelManager.Player.PlayerStatsController.Ratings;
            var json = new JSONObject();
            json.AddField("hunted", ratings.PlayerHunted);
            json.AddField("mined", ratings.PlayerMined);
            json.AddField("walked", ratings.PlayerWalked);
            json.AddField("builded", ratings.PlayerBuilded);
            json.AddField("farmed", ratings.PlayerFarmed);
            json.AddField("drived", ratings.PlayerDrived);
            PlayerPrefs.SetString(RatingsKey, json.ToString());
            PlayerPrefs.Save();

            // Each JSON key also serves as the board name; float distances are cut to long, so
            // 1234.9 walked is reported as 1234.
            foreach (var key in json.keys)
            {
                _platform.ReportScore(key, (long)json[key].n);
            }
        }

        public void ShowUI()
        {
            // The platform's own boards are shown only for a signed-in user; otherwise the in-game
            // dialog is shown by its name.
            if (_platform.Authenticated)
            {
                _platform.ShowRatingsUI();
            }
            else
            {
                _gameManager.DisplayManager.ShowDialogView(RatingsPanel);
            }
        }
    }
}
