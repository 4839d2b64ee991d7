using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.Craft
{
    /// <summary>
    /// The craft HUD's progress widget: shown while a craft runs, its sprite filled by the share
    /// done.
    /// </summary>
    public class CraftProgressWidget : UiBaseWidget
    {
        public UISprite ProgressSprite;

        protected override void OnInitialize()
        {
            Disable();
        }

        public void SetProgress(float progress)
        {
            ProgressSprite.fillAmount = progress;
        }
    }
}
