/*
 * Dialog for skipping game time on a bed, or saving and leaving. A scroll bar picks 1 to 12 hours.
 * OnScrollBarChanged keeps the hour and price labels in step, and SkipTime passes the same hour
 * count to the caller's SkipTimeAction before closing. The scroll delegate is kept in a field so
 * OnClose can remove exactly that delegate.
 */
using System;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiSleepOnBedView : UiBaseDialogView
    {
        #region Fields

        /// <summary>
        /// Price per hour; the price label shows hours times this value.
        /// </summary>
        public static int SKIP_ONE_HOUR_PRISE = 10;

        public GameObject CloseWindowButton;
        public GameObject SkipTimeButton;
        public GameObject SleepButton;
        public UIScrollBar ScrollBar;
        public UILabel HourLabel;
        public UILabel PriceLabel;

        /// <summary>
        /// Supplied by whoever opens the dialog. If it is null, SkipTime only closes.
        /// </summary>
        public Action<int> SkipTimeAction;

        private EventDelegate _scrollEventDelegate;

        #endregion

        #region UiSleepOnBedView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(SkipTimeButton).onClick += SkipTime;
            UIEventListener.Get(SleepButton).onClick += SaveAndExit;

            _scrollEventDelegate = new EventDelegate(OnScrollBarChanged);
            ScrollBar.onChange.Add(_scrollEventDelegate);
        }

        public override void OnClose()
        {
            // Unhooks the scroll handler so later scroll bar changes no longer reach this view.
            if (_scrollEventDelegate != null && ScrollBar != null)
                ScrollBar.onChange.Remove(_scrollEventDelegate);
        }

        private void CloseWindow(GameObject go)
        {
            AnimatedClose();
        }

        private void SkipTime(GameObject go)
        {
            if (SkipTimeAction != null)
                SkipTimeAction((int) (1 + ScrollBar.value*11));
            AnimatedClose();
        }

        private void SaveAndExit(GameObject go)
        {
            GameManager.DataManager.SaveLoadManager.SaveGame(true);
            
            GameManager.LoadMainMenu();
            AnimatedClose();
        }

        private void OnScrollBarChanged()
        {
            // Maps the scroll value 0..1 to 1..12 hours by truncation. A value of 0 gives 1, 0.5
            // gives (int)6.5 = 6 with price 60, and 1 gives 12 with price 120.
            var hour = (int) (1 + ScrollBar.value*11);
            HourLabel.text = hour + "/12";
            PriceLabel.text = (hour*SKIP_ONE_HOUR_PRISE).ToString();
        }

        #endregion
    }
}
