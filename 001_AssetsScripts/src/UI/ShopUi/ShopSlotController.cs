/*
 * Displays one shop item's icon, name, type text and price, and reports buy and buy-and-use clicks
 * to subscribers. It passes the slot itself, so a handler can read SlotItem. It does no
 * purchasing; UiNewShopView subscribes to both actions. Init must run before any click, since it
 * sets SlotItem and attaches the listeners.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;


namespace Assets.Scripts.UI.ShopUi
{
    public class ShopSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;
        public GameObject BuyButton;
        public GameObject BuyAndUseButton;

        public ItemBase SlotItem { get; protected set; }

        public Action<ShopSlotController> OnSlotBuyClicked;
        public Action<ShopSlotController> OnSlotBuyAndUseClicked;

        private GameManager _gameManager;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            SlotItem = item;
            InitItemInfo();
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
            UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
        }

        private void InitItemInfo()
        {
            string packageDescription = string.Empty;
            var shopPackage = SlotItem as ItemShopPackageOfItems;

            if (shopPackage != null)
            {
                // For a package of items, its description is appended after a space to the
                // localized name.
                packageDescription = " " + shopPackage.Description;
            }

            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, 132, 132);

            NameLabel.text = Localization.Get(SlotItem.LocalizedName) + packageDescription;

            // With an empty type the description label keeps whatever text it already had.
            if (!string.IsNullOrEmpty(SlotItem.LocalizedType))
            {
                DescriptionLabel.text = Localization.Get(SlotItem.LocalizedType);
            }

            // Shows ShopPrice.Value, the same value the shop checks against the balance.
            PriceLabel.text = SlotItem.ShopPrice.Value.ToString();

            // Buy-and-use is offered only for consumable items.
            BuyAndUseButton.SetActive(SlotItem.IsConsumable);
        }

        public void BuyClicked(GameObject go)
        {
            // Clicks are dropped when nothing is subscribed.
            if (OnSlotBuyClicked != null)
                OnSlotBuyClicked(this);
        }

        public void BuyAndUseClicked(GameObject go)
        {
            if (OnSlotBuyAndUseClicked != null)
                OnSlotBuyAndUseClicked(this);
        }
    }
}
