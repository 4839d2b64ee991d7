using System.Collections.Generic;
using Assets.Scripts.UI.LoadingUi;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Shows screens and dialogs by prefab name under the core scene's UI root, which is kept
    /// across scene loads together with the loader screen it holds. One screen is current at a time; dialogs
    /// open in it and get its updates.
    /// </summary>
    public class DisplayManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private Camera _mainCamera;

        public LoaderScreen LoaderScreen { get; private set; }
        public UiBaseScreenView CurrentScreen { get; private set; }

        public UIRoot UIRoot { get; private set; }

        /// <summary>
        /// The scene's main camera, kept while it is switched off.
        /// </summary>
        public Camera CurrentMainCamera
        {
            get
            {
                if (_mainCamera == null)
                {
                    _mainCamera = Camera.main;
                }
                return _mainCamera;
            }
        }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            UIRoot = FindObjectOfType<UIRoot>();
            DontDestroyOnLoad(UIRoot.gameObject);
            LoaderScreen = UIRoot.GetComponentInChildren<LoaderScreen>();
            LoaderScreen.Initialize();
        }

        /// <summary>
        /// Closes the current screen and shows the named one in its place.
        /// </summary>
        public UiBaseScreenView ShowScreenView(string screenName, Dictionary<string, object> showParams = null)
        {
            if (CurrentScreen != null)
            {
                CurrentScreen.Close();
            }
            CurrentScreen = GameResourcesManager.AddChildFromReference(UIRoot.gameObject, screenName).GetComponent<UiBaseScreenView>();
            CurrentScreen.Init(_gameManager, showParams);
            Debug.Log("Screen shown: " + screenName);
            return CurrentScreen;
        }

        public UiBaseDialogView ShowDialogView(string dialogName, Dictionary<string, object> showParams = null)
        {
            GameObject parent = CurrentScreen != null ? CurrentScreen.DialogsRoot : UIRoot.gameObject;
            var dialog = GameResourcesManager.AddChildFromReference(parent, dialogName).GetComponent<UiBaseDialogView>();
            if (CurrentScreen != null)
            {
                CurrentScreen.OpenedDialogViews.Add(dialog);
            }
            dialog.Init(_gameManager, showParams);
            return dialog;
        }

        public void SetScreenViewMode(string screenModeName)
        {
            CurrentScreen.SetScreenMode(screenModeName);
        }

        /// <summary>
        /// Closes the current screen, and with it the dialogs inside it.
        /// </summary>
        public void CloseAllViews()
        {
            if (CurrentScreen != null)
            {
                CurrentScreen.Close();
            }
        }

        /// <summary>
        /// Forgets a view that has closed.
        /// </summary>
        public void OnViewClosed(UiBaseView view)
        {
            if (view == CurrentScreen)
            {
                CurrentScreen = null;
            }
            else if (CurrentScreen != null)
            {
                CurrentScreen.OpenedDialogViews.Remove(view);
                CurrentScreen.OpenedPanelViews.Remove(view as UiBasePanelView);
            }
        }

        private void Update()
        {
            if (CurrentScreen != null)
            {
                CurrentScreen.OnUpdate(Time.deltaTime);
            }
        }
    }
}
