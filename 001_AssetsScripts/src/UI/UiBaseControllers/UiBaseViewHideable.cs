using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.UI.UiBaseControllers
{
    /// <summary>
    /// A view that can be hidden and shown again by switching its Root.
    /// </summary>
    public class UiBaseViewHideable : UiBaseView
    {
        public bool IsShowing
        {
            get { return Root.activeSelf; }
        }

        public PlayerViewController Player
        {
            get { return GameManager.LevelManager.Player; }
        }

        public void Show()
        {
            Root.SetActive(true);
            OnShow();
        }

        public void Hide()
        {
            Root.SetActive(false);
        }

        protected virtual void OnShow()
        {
        }
    }
}
