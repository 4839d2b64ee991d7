/*
 * Takes all its behaviour unchanged from UiItemConvertPanel.
 */
using Assets.Scripts.UI.GameUi.GameInventory;

namespace Assets.Scripts.UI.GameUi.Farming
{
    public class GardenBedPanel : UiItemConvertPanel
    {
    }
}
