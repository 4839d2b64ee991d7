using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.PlayerItems.HandsControllers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Drives one kind of item in the player's hands. PlayerEquipmentController keeps one of each
    /// kind, enables one at a time and forwards the player's input to it. Enabling shows the hands
    /// and sets up the selected item; disabling removes the item from the hands and hides them.
    /// </summary>
    public class BaseItemController : MonoBehaviour
    {
        protected GameManager GameManager { get; private set; }

        protected BaseHandsController HandsController { get; private set; }

        protected PlayerViewController Player
        {
            get { return GameManager.LevelManager.Player; }
        }

        protected Camera PlayerCamera
        {
            get { return Player.PlayerCameraFxController.PlayerCamera; }
        }

        /// <summary>
        /// The holder in hand; null for controllers that hold no item.
        /// </summary>
        public ItemHolder SelectedItem { get; private set; }

        public void Initialize(GameManager gameManager, BaseHandsController hands)
        {
            GameManager = gameManager;
            HandsController = hands;
        }

        public void ItemWasSelected(ItemHolder itemHolder)
        {
            SelectedItem = itemHolder;
            EnableController();
        }

        public void EnableController()
        {
            HandsController.gameObject.SetActive(true);
            OnControllerEnable();
            if (SelectedItem != null)
            {
                HandsController.RemoveWeapon();
                OnItemWasSelected(SelectedItem);
            }
        }

        public void DisableController()
        {
            OnControllerDisable();
            HandsController.RemoveWeapon();
            HandsController.gameObject.SetActive(false);
        }

        protected virtual void OnControllerEnable()
        {
        }

        protected virtual void OnControllerDisable()
        {
        }

        protected virtual void OnItemWasSelected(ItemHolder itemHolder)
        {
        }

        public virtual void ManualUpdate(float deltaTime)
        {
        }

        public virtual void AttackClicked()
        {
        }

        public virtual void ReloadClicked()
        {
        }

        public virtual void ReloadFinished()
        {
        }

        public virtual void PlusClicked()
        {
        }

        public virtual void MinusClicked()
        {
        }

        public virtual void RotateClicked()
        {
        }

        public virtual void GridClicked(bool state)
        {
        }

        public virtual void ShowItemMenuClicked()
        {
        }

        /// <summary>
        /// Uses up part of the held stack; when none is left the hands are emptied.
        /// </summary>
        protected void ReduceItemAmount(int amount)
        {
            SelectedItem.Amount -= amount;
            Player.InventoryController.PlayerInventory.QuickSlots.ChangedAndNeedsRefresh = true;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
            if (SelectedItem.Amount <= 0)
            {
                Player.PlayerEquipmentController.SetEmptyHands();
            }
        }
    }
}
