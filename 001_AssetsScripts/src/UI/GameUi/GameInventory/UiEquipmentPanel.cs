/*
 * Hands the game manager to its drop place when the widget initializes.
 */
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class UiEquipmentPanel : UiBaseWidget
    {
        public UiDropPlace DropPlace;

        protected override void OnInitialize()
        {
            DropPlace.Init(GameManager);
        }
    }
}
