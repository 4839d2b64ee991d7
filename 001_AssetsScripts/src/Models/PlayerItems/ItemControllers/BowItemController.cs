/*
 * The bow controller. Enabling it switches the HUD to weapon mode, and selecting the bow puts its
 * prefab in the hands at idle. Each attack click takes one arrow from the inventory, plays the
 * attack animation and raycasts from the screen centre up to SHOT_DISTANCE.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.EnumTypes;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The bow. Each shot uses one arrow from the inventory and hits what is under the screen
    /// centre with the arrow's damage.
    /// </summary>
    public class BowItemController : BaseItemController
    {
        private const string ARROW_ITEM_NAME = "arrow";
        private const float SHOT_DISTANCE = 50.0f;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Weapon");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            ItemHandy item = itemHolder.Item as ItemHandy;
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(item.InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            // The base handler runs first, even when no arrow is left.
            base.AttackClicked();

            PlayerInventory inventory = Player.InventoryController.PlayerInventory;
            // Without an arrow nothing else happens: no animation and no raycast.
            if (!inventory.RemoveAmountResourceByName(ARROW_ITEM_NAME, 1))
            {
                return;
            }
            HandsController.SetAnimation(HandsAnimationType.Attack);
            // The quick slots are redrawn because the arrow count changed.
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

            // Viewport point (0.5, 0.5) is the centre of the screen.
            Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
            RaycastHit hit;
            // Only hits within 50 units count.
            if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, SHOT_DISTANCE) && hit.collider != null)
            {
                IHitable hitable = hit.collider.gameObject.GetComponent<IHitable>();
                if (hitable != null)
                {
                    // The hit carries the arrow's item model, not the bow, at a factor of 1.0.
                    hitable.Hit(FactoryManager.ItemBasePool.GetItem(ARROW_ITEM_NAME), 1.0f);
                }
            }
        }
    }
}
