/*
 * Main menu screen that initializes its buttons panel with the screen's GameManager and show
 * parameters, starts the main theme music, and shows or hides the panel on two screen-mode names.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiMainMenuScreenView : UiBaseScreenView
    {
        public UiMainMenuButtonsPanel MenuButtonsPanel;

        protected override void OnInitialize()
        {
            MenuButtonsPanel.Init(GameManager, ShowParams);
            SoundManager.Instance.PlayMusic("main_theme_music", 0f, 1f, true);
        }

        public override void SetScreenMode(string screenModeName)
        {
            // Any other mode name is ignored and leaves the panel as it is.
            if (screenModeName == "HideMainMenuButtons")
            {
                MenuButtonsPanel.Hide();
            }
            else if (screenModeName == "ShowMainMenuButtons")
            {
                MenuButtonsPanel.Show();
            }
        }

        public override void OnClose()
        {
        }
    }
}
