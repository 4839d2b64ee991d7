/*
 * Init creates the shared managers in one pass: SaveLoadManager is added as a component on this
 * game object and initialized with the game manager, and CommonParameters is parsed from the
 * common-parameters reference text. From Init on, error and exception log messages are collected
 * into GameErrors until the object is destroyed.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Holds the managers of settings, saves, social services, analytics and daily bonuses, the
    /// common parameters, and the errors logged while the game runs.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public SettingsManager SettingsManager { get; private set; }
        public SaveLoadManager SaveLoadManager { get; private set; }
        public SocialManager SocialManager { get; private set; }
        public Analytics Analytics { get; private set; }
        public CommonParameters CommonParameters { get; private set; }
        public List<GameError> GameErrors { get; private set; }
        public GiveawayManager GiveawayManager { get; private set; }

        public void Init(GameManager gameManager)
        {
            // The list is created before the handler is subscribed, so errors raised during the
            // rest of Init are already captured.
            GameErrors = new List<GameError>();
            Application.logMessageReceived += OnLogMessageReceived;

            SettingsManager = new SettingsManager();
            SaveLoadManager = gameObject.AddComponent<SaveLoadManager>();
            SaveLoadManager.Init(gameManager);
            SocialManager = new SocialManager(gameManager);
            Analytics = new Analytics();
            // The reference text is parsed as JSON, so the common-parameters reference must be
            // available from ReferencesManager at this point.
            CommonParameters = new CommonParameters(new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.CommonParameters)));
            GiveawayManager = new GiveawayManager();
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            // Plain logs, warnings and asserts are not collected.
            if (type == LogType.Error || type == LogType.Exception)
            {
                GameErrors.Add(new GameError(condition, stackTrace));
            }
        }

        private void OnDestroy()
        {
            // Application.logMessageReceived is a static event, so without unsubscribing it would
            // keep calling this destroyed component.
            Application.logMessageReceived -= OnLogMessageReceived;
        }
    }
}
