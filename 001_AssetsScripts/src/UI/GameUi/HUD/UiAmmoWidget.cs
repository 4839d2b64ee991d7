using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Shows the loaded rounds and the rounds left in the inventory for the weapon in hand.
    /// </summary>
    public class UiAmmoWidget : UiBaseWidget
    {
        public UILabel AmmoLabel;
        public UISprite AmmoIcon;

        protected override void OnInitialize()
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.OnAmmoChange += OnAmmoChange;
        }

        private void OnAmmoChange(ItemFirearm weapon, int loadedAmount, int inventoryAmount, ItemAmmo ammo)
        {
            AmmoLabel.text = loadedAmount + "/" + inventoryAmount;
            AmmoIcon.spriteName = ammo.Icon;
        }
    }
}
