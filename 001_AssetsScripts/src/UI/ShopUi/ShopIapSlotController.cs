/*
 * Fills one in-app money offer slot from a ShopItemMoneyModel and starts its purchase on click.
 * Init stores the model first, because the profit fields, the price and the buy handler all read
 * it. The price comes from the store's localized product data when the store controller exists,
 * otherwise from the model's default price.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;
using UnityEngine.Purchasing;


namespace Assets.Scripts.UI.ShopUi
{
    public class ShopIapSlotController : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel NameLabel;
        public UILabel AmountLabel;
        public UILabel PlusPercentLabel;
        public GameObject RegularAmountObject;
        public UILabel RegularAmountLabel;
        public GameObject TagObject;
        public UILabel TagLabel;
        public ButtonController BuyButton;

        private GameManager _gameManager;
        private ShopItemMoneyModel _itemModel;

        public void Init(GameManager gameManager, ShopItemMoneyModel shopItem)
        {
            _gameManager = gameManager;

            _itemModel = shopItem;
            
            Icon.spriteName = _itemModel.Icon;
            Icon.MakePixelPerfect();
            NameLabel.text = Localization.Get(_itemModel.LocalizedName);

            AmountLabel.text = _itemModel.Amount.ToString();
            InitializeProfitFields();
            SetPrice();
            
            UIEventListener.Get(BuyButton.gameObject).onClick += BuyClicked;
        }

        private void InitializeProfitFields()
        {
            // The regular amount is shown only when it differs from the offered amount, for
            // example 1200 offered against a regular 1000.
            if (_itemModel.Amount != _itemModel.RegularAmount)
            {
                RegularAmountLabel.text = _itemModel.RegularAmount.ToString();
                RegularAmountLabel.enabled = true;
                RegularAmountObject.SetActive(true);
            }
            else
            {
                RegularAmountObject.SetActive(false);
                RegularAmountLabel.enabled = false;
            }

            if (_itemModel.PlusPercent > 0)
            {
                int rawPercent = _itemModel.PlusPercent;
                // Moves to the next multiple of five strictly above the value: 12 becomes 12 - 2 +
                // 5 = 15.
                int correctPercent = rawPercent - (rawPercent % 5) + 5;
                PlusPercentLabel.text = "+" + correctPercent + "%";
            }
            else
            {
                // A zero or negative bonus hides the label.
                PlusPercentLabel.enabled = false;
            }

            // A null or empty tag hides the whole tag object.
            if (!string.IsNullOrEmpty(_itemModel.Tag))
            {
                TagObject.SetActive(true);
                TagLabel.text = Localization.Get(_itemModel.Tag);
            }
            else
                TagObject.SetActive(false);
        }

        private void SetPrice()
        {
            if (OihInAppController.m_StoreController != null)
            {
                // The product is looked up by the model's InnerName, the same id that BuyClicked
                // passes to BuyConsumable.
                Product product = OihInAppController.m_StoreController.products.WithID(_itemModel.InnerName);
                BuyButton.Label.text = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
            }
            else
            {
                // No space is inserted: a default price that prints as 0.99 gives "0.99USD".
                BuyButton.Label.text = _itemModel.DefaultPriceTag.ToString() + "USD";
            }
        }

        public void BuyClicked(GameObject go)
        {
            _gameManager.ShopManager.InAppController.BuyConsumable(_itemModel.InnerName);
        }
    }
}
