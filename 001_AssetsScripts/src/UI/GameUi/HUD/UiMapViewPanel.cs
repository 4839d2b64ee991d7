/*
 * Map panel. OnShow switches the screen mode to the map and locks player movement. If MapScene is
 * not present yet, it loads the scene additively through a coroutine; otherwise it turns the
 * existing map on and disables the island camera. Closing hides the panel, turns the map off,
 * re-enables the camera, makes scene 0 active again, restores the previous screen mode and unlocks
 * movement. _mainIslandCamera is assigned only in LoadMapScene, so the first show has to go
 * through the loading path.
 */
using Assets.Scripts.Controllers.Map;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiMapViewPanel : UiBasePanelView
    {
        public GameObject CloseButton;

        public UIScrollView ScrollView;
        public UIWidget ScrolleableObject;


        public float CameraZoomMin;
        public float CameraZoomMax;

        private Camera _mainIslandCamera;
	    private AsyncOperation _asyncOperation;


        private Vector3 _currentDragPos;
        private Vector3 _lastDragPos;
        private Vector3 _lastMousePosition;

        private bool _zoomFlag;


        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton.gameObject).onClick += CloseButtonPressed;
          
            // The panel starts closed.
            Hide();

            _lastDragPos = _currentDragPos;
            _lastMousePosition = Input.mousePosition;
        }

        protected override void OnShow()
        {
            Player.PlayerUiController.GameScreenView.SetScreenModeIfItsNotEqualsCurrent("HUD_Map");
            Player.PlayerMovementController.Locked = true;
            // The map scene is located through its MapCloudsManager. UnloadMapScene only turns the
            // scene off, so later shows find it here and reuse it.
            var mapScene = FindObjectOfType<MapCloudsManager>();
			if (mapScene == null)
				StartCoroutine (LoadMapScene ());
			else {
				mapScene.TurnOn(); 
                _mainIslandCamera.enabled = false;
			}
        }

    private void CloseButtonPressed(GameObject go)
        {
            Hide();
            UnloadMapScene();
            Player.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
            Player.LockMovement(false);
        }

        private System.Collections.IEnumerator LoadMapScene()
        {
            _mainIslandCamera = Camera.main;
           // If the scene is already loaded, the coroutine ends at once and OnMapSceneLoaded is
           // not called.
           if (!SceneManager.GetSceneByName("MapScene").isLoaded)
			{
				_asyncOperation = SceneManager.LoadSceneAsync ("MapScene", LoadSceneMode.Additive);
				// Wait until the asynchronous scene fully loads
				while (!_asyncOperation.isDone) {
					// Polls once per frame, at end of frame, until the additive load completes.
					yield return new WaitForEndOfFrame (); 
				}
                OnMapSceneLoaded();

            }

		}

        private void OnMapSceneLoaded()
        {
			// Takes the loaded map to be the scene at index 1, with the island scene at index 0.
			SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));
            var playerArrow = FindObjectOfType<PlayerArrowController>();
            if (playerArrow != null)
            {
                playerArrow.Init(GameManager);
            }
            var mapGameRoot = FindObjectOfType<MapCloudsManager>();
            if (mapGameRoot != null)
            {
                mapGameRoot.Init(GameManager);
            }

            // The island camera is turned off only after the map is initialized, and a map closed
            // while it loaded is turned off again.
            if (IsShowing)
                _mainIslandCamera.enabled = false;
            else
                UnloadMapScene();
        }

        private void UnloadMapScene()
        {
			// A map closed before its scene loaded has nothing to turn off yet.
			var mapScene = FindObjectOfType<MapCloudsManager>();
			if (mapScene != null)
				mapScene.TurnOff();
            // The island camera comes back on, and the island scene is made active again.
            _mainIslandCamera.enabled = true;
            SceneManager.SetActiveScene(SceneManager.GetSceneAt(0));
        }
    }
}
