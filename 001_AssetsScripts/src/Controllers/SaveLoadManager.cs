/*
 * Saves and loads the game world through a SaveModel kept in the server user's save data. Saving
 * gathers the player data and the current scene's data into the model, turns it into JSON,
 * encrypts it, compresses it and marks the user dirty. Loading undoes this in reverse order, first
 * decompressing and then decrypting, and goes to the scene stored in the model. StartNewGame,
 * LoadGame and TravelToScene record a state before loading a scene, and InitGameSaveData reads
 * that state to decide how to fill the loaded scene. SaveDataBundle and its binder wrap a string
 * for BinaryFormatter byte arrays.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts.Controllers.MainManagers;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
    [Serializable]
    public class SaveDataBundle
    {
        public string SaveString;

        public SaveDataBundle(string saveString)
        {
            SaveString = saveString;
        }

        /// <summary>
        /// Null or empty input returns null with a warning. Any exception during deserialisation is
        /// logged and also returns null.
        /// </summary>
        public static SaveDataBundle FromByteArray(byte[] array)
        {
            if (array == null || array.Length == 0)
            {
                UnityEngine.Debug.LogWarning("Serialization of zero sized array!");
                return null;
            }

            using (var stream = new MemoryStream(array))
            {
                try
                {
                    var bf = new BinaryFormatter();
                    // Any type other than SaveDataBundle makes the binder throw, and the catch
                    // below turns that into a null result.
                    bf.Binder = new SaveDataBundleBinder();
                    return (SaveDataBundle)bf.Deserialize(stream);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("Error when reading stream: " + e.Message);
                }
            }

            return null;
        }

        public static byte[] ToByteArray(SaveDataBundle bundle)
        {
            var bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, bundle);
                return ms.ToArray();
            }
        }
    }

    internal sealed class SaveDataBundleBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the full type name is compared; the assembly name is ignored.
            if (typeName == typeof(SaveDataBundle).FullName)
            {
                return typeof(SaveDataBundle);
            }

            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    public class SaveLoadManager : UnityEngine.MonoBehaviour
    {
        public const int SCENE_CORE = 0;
        public const int SCENE_MAIN_MENU = 1;
        public const int SCENE_INTRO = 2;
        public const int SCENE_MAIN_ISLAND = 3;
        public static int SaveVersion = 2;
        private const string SaveEncryptionKey = "SAVE_ENCRYPTION_KEY_PLACEHOLDER";
        private GameManager _gameManager;
        public Assets.Scripts.Models.SaveModels.SaveModel GameWorldSaveModel;
        private LoadManagerState _state;
        private bool _showTutorial;
        /// <summary>
        /// When false, StartIntro skips the intro scene and goes straight to StartNewGame.
        /// </summary>
        private bool _showIntroScene=true;
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void StartIntro()
        {
            _gameManager.DisplayManager.LoaderScreen.Show();
            _gameManager.DisplayManager.LoaderScreen.ShowPlayerId(_gameManager.GameServerApi.User.UserName);
            if (_showIntroScene)
            {
              _gameManager.LoadLevelOnAsync("GameIntroScene");

            }
            else
            {
                StartNewGame();
             
            }
        }

        public void StartNewGame()
        {
            // InitGameSaveData reads this state to apply new-game settings and build a fresh world
            // model instead of restoring one.
            _state = LoadManagerState.CreatingNewGame;

            _gameManager.SelectAndLoadScene("MainIsland");
        }

        public void LoadGame()
        {
            string saveAesString = string.Empty;  
            // The debug save reference takes priority over the server save data. The debug string
            // is only decrypted, while the server data is decompressed first, because SaveGame
            // compresses after it encrypts.
            if (_gameManager.ReferencesManager.HaveSavedGameForDebug)
            {
                string loadString = _gameManager.ReferencesManager.GetReference(MainManagers.GameReferences.ReferencesNames.SaveGameTest);
                saveAesString = Tools.WorkWithFiles.AES.Decrypt(loadString, SaveEncryptionKey);
            }
            else if (!string.IsNullOrEmpty(_gameManager.GameServerApi.User.SaveData))
            {
                string loadString = Network.StringCompression.Decompress(_gameManager.GameServerApi.User.SaveData);                                
                saveAesString = Tools.WorkWithFiles.AES.Decrypt(loadString, SaveEncryptionKey);
            }  


             // If neither source gives any text, the level manager's submanagers are cleared (when
             // a level manager exists) and a new game starts instead.
             if (!string.IsNullOrEmpty(saveAesString))
            {
              CreateWorldSaveModel(saveAesString);
              _state = LoadManagerState.LoadingGame;

              _gameManager.DisplayManager.LoaderScreen.Show();
              _gameManager.DisplayManager.LoaderScreen.ShowPlayerId(_gameManager.GameServerApi.User.UserName);

              // The scene to load comes from the saved player model, so loading resumes in the
              // scene that was current at the last save.
              _gameManager.SelectAndLoadScene(GameWorldSaveModel.PlayerSaveModel.CurrentScene);
            }
            else
            {            
                if (_gameManager.LevelManager != null)
                    _gameManager.LevelManager.ClearAllSubmanagers();

                StartNewGame();
            }
        }

        public void TravelToScene(string sceneName)
        {
            // The current scene's data is captured before leaving, so after the switch the model
            // still holds it under that scene's name.
            GrabGameWorldDataToSaveModel();
            
            _state = LoadManagerState.Travel;

            _gameManager.SelectAndLoadScene(sceneName);
        }

        public void InitGameSaveData()
        {     
            UnityEngine.Debug.LogWarning(_state.ToString());
            // Travel restores the player without their saved position, unlike LoadingGame.
            // CreatingNewGame builds a new model and fills it at once from the freshly set-up
            // world.
            switch (_state)
            {
                case LoadManagerState.CreatingNewGame:
                    _gameManager.LevelManager.SetNewGameSettings();
                    CreateWorldSaveModel();
                    GrabGameWorldDataToSaveModel();
                    if (_showTutorial)
                    {
                        _gameManager.DisplayManager.ShowDialogView("TutorialHUDPanel");
                    }
                   
                    break;

                case LoadManagerState.LoadingGame:
                    InitPlayerAndLevelFromWorldModel();
                    break;

                case LoadManagerState.Travel:
                    InitPlayerAndLevelFromWorldModel(false);
                    break;
            }
        }
        
        /// <summary>
        /// A new game passes no json; a load passes the decrypted save text.
        /// </summary>
        private void CreateWorldSaveModel(string json="")
        {
            GameWorldSaveModel = new Models.SaveModels.SaveModel(json);
        }

        private void InitPlayerAndLevelFromWorldModel(bool restorePlayerPosition=true)
        {
            _gameManager.LevelManager.Player.DataSerializationController.RestoreDataFromSaveModel(GameWorldSaveModel.PlayerSaveModel, restorePlayerPosition);

            _gameManager.LevelManager.RestoreFromModel(GameWorldSaveModel);
          
        }

        public void LoadProgressOnScene(string sceneName)
        {
            SaveGame();
           
            // This is set after SaveGame, so the new scene name changes only the in-memory model
            // until the next save. The scene then loads synchronously.
            GameWorldSaveModel.PlayerSaveModel.CurrentScene = sceneName;
    
            SceneManager.LoadScene(sceneName);
        }

        public void SaveGame(bool onBed = false)
        {
            GrabGameWorldDataToSaveModel();

            // Запаковываем данные локальных моделей в один json на сервере
            WriteWorldSaveModelToUserSaveData();

            _gameManager.DataManager.SocialManager.AchievementsController.SaveLocalAchievements();
            _gameManager.DataManager.SocialManager.RatingsController.SaveLocalRatings();
        }

        /// <summary>
        /// Requires GameWorldSaveModel to exist. Each call overwrites the entry for the selected
        /// scene and keeps the entries of all other scenes.
        /// </summary>
        private void GrabGameWorldDataToSaveModel()
        {
            // Собираем данные из игрового мира, и пишем их в модель данных.

            GameWorldSaveModel.PlayerSaveModel = _gameManager.LevelManager.Player.DataSerializationController.GetModel();           


            // Get data from current scene

            if (GameWorldSaveModel.AllScenesSaveModel == null)
            {
                GameWorldSaveModel.AllScenesSaveModel = new Models.SaveModels.AllScenesSaveModel();
                
            }
            GameWorldSaveModel.AllScenesSaveModel.ScenesData[_gameManager.LevelManager.SelectedScene] = _gameManager.LevelManager.GetModel();

            GameWorldSaveModel.PlayerSaveModel.CurrentScene = _gameManager.LevelManager.SelectedScene;
        }

        
        private void WriteWorldSaveModelToUserSaveData()
        {
            if (GameWorldSaveModel != null)
            {
                // Encryption happens before compression, so LoadGame must undo the two steps in
                // reverse order.
                string gameModelJson = GameWorldSaveModel.GetSerializedJson().ToString();


                _gameManager.GameServerApi.User.SaveData = Network.StringCompression.Compress(
                              Tools.WorkWithFiles.AES.Encrypt(gameModelJson, SaveEncryptionKey));
                _gameManager.GameServerApi.User.IsDirty = true;
            }
        }
    }

}
