/*
 * Money display. On init it subscribes to money changes and writes the current amount, and its
 * button opens the "IngameShopPanel" dialog. OnDestroy unsubscribes.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiMoneyAmountHudView : UiBaseWidget
    {
        public GameObject OpenShopButton;
        public UILabel MoneyAmountLabel;

        protected override void OnInitialize()
        {
            GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;
            // Writes the current amount now, so the label is right before the first change event
            // arrives.
            MoneyAmountLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            UIEventListener.Get(OpenShopButton).onClick += OnOpenShopClicked;
        }

        private void OnMoneyChanged(int newAmount)
        {
            MoneyAmountLabel.text = newAmount.ToString();
        }

        private void OnOpenShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopPanel", null);
        }

        private void OnDestroy()
        {
            // GameManager is null if the widget is destroyed before Initialize, and then there is
            // nothing to unsubscribe.
            if (GameManager != null)
            {
                GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
            }
        }
    }
}
