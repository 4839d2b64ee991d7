/*
 * Pop-up for a gained item. SetItem fills in the icon, name and amount, shows the widget, and runs
 * a short animation: scale to 1.25 over 0.2 s, back to 1 over 0.2 s, then hide 1.8 s later.
 */
using System.Collections;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiResourceIncomeWidget : UiBaseWidget
    {
        public UISprite ResourceIcon;
        public UILabel ResourceNameLabel;
        public UILabel ResChangedAmount;

        private Coroutine _fadeCoroutine;

        public void SetItem(ItemHolder addedItem)
        {
            // A new item stops the running animation and restarts it, so the latest item is shown
            // for the full time.
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            ResourceIcon.spriteName = addedItem.Item.Icon;
            ResourceNameLabel.text = Localization.Get(addedItem.Item.LocalizedName);
            ResChangedAmount.text = "+" + addedItem.Amount;

            Enable();

            _fadeCoroutine = StartCoroutine(FadeCoroutine());
        }

        private IEnumerator FadeCoroutine()
        {
            TweenScale.Begin(Root.gameObject, 0.2f, new Vector3(1.25f, 1.25f, 1.25f));
            yield return new WaitForSeconds(0.2f);
            TweenScale.Begin(Root.gameObject, 0.2f, Vector3.one);
            yield return new WaitForSeconds(1.8f);
            Disable();
            yield break;
        }

        private void OnDestroy()
        {
            // Stops a pending fade when the widget is destroyed.
            if (_fadeCoroutine != null )
                StopCoroutine(_fadeCoroutine);
        }
    }
}
