using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.Craft
{
    /// <summary>
    /// The craft HUD's progress widget; it runs the base widget's lifecycle only.
    /// </summary>
    public class CraftProgressWidget : UiBaseWidget
    {
    }
}
