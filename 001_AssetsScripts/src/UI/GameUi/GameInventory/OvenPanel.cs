/*
 * Takes all its behaviour unchanged from UiItemConvertPanel.
 */
namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class OvenPanel : UiItemConvertPanel
    {
    }
}
