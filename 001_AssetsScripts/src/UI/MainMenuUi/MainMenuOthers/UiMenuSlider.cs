/*
 * Labels a scroll bar as a whole-number level out of MaxLevel and forwards each change to an
 * optional callback.
 */
using System;
using UnityEngine;


namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
    public class UiMenuSlider : MonoBehaviour
    {
        public UILabel Title;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;
        public int MaxLevel = 100;

        public Action<float> OnSliderValueChange;

        private void Start()
        {
            EventDelegate.Add(ScrollBar.onChange, OnSliderChange);
            // The product is truncated, not rounded: a value of 0.456 with MaxLevel 100 shows "45
            // / 100".
            AmountLabel.text = ((int) (ScrollBar.value*MaxLevel)) + " / " + MaxLevel;
        }

        private void OnSliderChange()
        {
            AmountLabel.text = ((int) (ScrollBar.value*MaxLevel)) + " / " + MaxLevel;

            if (OnSliderValueChange != null)
                OnSliderValueChange(ScrollBar.value);
        }

        private void OnDestroy()
        {
            EventDelegate.Remove(ScrollBar.onChange, OnSliderChange);
        }
    }
}
