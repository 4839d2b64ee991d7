using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Carried by the core scene and kept across scene loads. Creates and connects the managers,
    /// asks the time server for the time, then loads the main menu. Scene loads go through
    /// LoadLevelOnAsync, and OnLevelWasLoaded shows the main menu or sets up the selected level.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public const string MainMenuScene = "MainMenu";
        public const string MainMenuScreen = "MainMenuScreen";
        public const string DailyBonusDialog = "DailyBonusPanel";

        public ReferencesManager ReferencesManager { get; private set; }
        public DataManager DataManager { get; private set; }
        public DisplayManager DisplayManager { get; private set; }
        public SoundManager SoundManager { get; private set; }
        public GameServerApi GameServerApi { get; private set; }
        public GameMoney GameMoney { get; private set; }
        public ShopManager ShopManager { get; private set; }
        public LevelManager LevelManager { get; private set; }

        /// <summary>
        /// The address whose Date header gives the server time; empty keeps ServerTimeManager's own.
        /// </summary>
        public string TimeServerUrl;

        private string _loadingScene;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            ReferencesManager = new ReferencesManager();
            new ModelsData().Initialize(this);

            GameServerApi = gameObject.AddComponent<GameServerApi>();
            GameServerApi.Init();

            DataManager = gameObject.AddComponent<DataManager>();
            DataManager.Init(this);

            DisplayManager = gameObject.AddComponent<DisplayManager>();
            DisplayManager.Init(this);

            SoundManager = gameObject.AddComponent<SoundManager>();
            SoundManager.Init(this);

            GameMoney = new GameMoney();

            ShopManager = gameObject.AddComponent<ShopManager>();
            ShopManager.Initialize(this);

            LevelManager = gameObject.AddComponent<LevelManager>();
            LevelManager.Initialize(this);
        }

        private void Start()
        {
            if (!string.IsNullOrEmpty(TimeServerUrl))
            {
                ServerTimeManager.Client.BaseUrl = new System.Uri(TimeServerUrl);
            }
            ServerTimeManager.GetServerTimeAsync();
            DisplayManager.LoaderScreen.ShowPlayerId(GameServerApi.User.UserName);
            LoadMainMenu();
        }

        public void LoadMainMenu()
        {
            LoadLevelOnAsync(MainMenuScene);
        }

        /// <summary>
        /// Remembers the scene as the level to set up once it is loaded.
        /// </summary>
        public void SelectAndLoadScene(string sceneName)
        {
            LevelManager.SelectedScene = sceneName;
            LoadLevelOnAsync(sceneName);
        }

        /// <summary>
        /// Shows the loader, which follows the load's progress until OnLevelWasLoaded.
        /// </summary>
        public void LoadLevelOnAsync(string sceneName)
        {
            _loadingScene = sceneName;
            DisplayManager.LoaderScreen.Show();
            DisplayManager.LoaderScreen.SetLoadLevelAsyncOperation(SceneManager.LoadSceneAsync(sceneName));
        }

        /// <summary>
        /// The views and level managers of the previous scene go first. Loads that did not come
        /// through LoadLevelOnAsync are left alone.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            if (_loadingScene == null)
            {
                return;
            }

            string sceneName = _loadingScene;
            _loadingScene = null;
            DisplayManager.CloseAllViews();
            LevelManager.ClearAllSubmanagers();

            if (sceneName == MainMenuScene)
            {
                DisplayManager.ShowScreenView(MainMenuScreen);
                if (DataManager.GiveawayManager.DailyBonusAvailable)
                {
                    DisplayManager.ShowDialogView(DailyBonusDialog);
                }
            }
            else if (sceneName == LevelManager.SelectedScene)
            {
                LevelManager.InitLevelAfterLevelSceneLoaded(sceneName);
                if (LevelManager.Player != null)
                {
                    LevelManager.Player.LinkPlayerUi();
                    DataManager.SaveLoadManager.InitGameSaveData();
                }
            }
        }
    }
}
