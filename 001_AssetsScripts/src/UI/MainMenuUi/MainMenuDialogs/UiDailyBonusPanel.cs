/*
 * Daily bonus dialog. Each BonusPanels entry is bound by index to the giveaway manager's daily
 * bonus models, and the panel whose model is in state Now gets its claim button wired to GetBonus.
 * Claiming marks the model taken, records its day in PlayerPrefs, adds the gift through the shop's
 * in-app controller and closes the dialog after a short delay.
 */
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.UI.UiBaseControllers;

using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiDailyBonusPanel : UiBaseDialogView
    {
        public GameObject ExitButton;
        public DailyBonusController[] BonusPanels;

        List<DailyBonusModel> _bonuses;

        GameObject _currentGetBonusButton;
        int _currentBonusId;

        protected override void OnInitialize()
        {
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
            _bonuses = GameManager.DataManager.GiveawayManager.DailyBonusesModels;

            // Needs at least as many models as panels; if several models are in state Now, the
            // last one wins.
            for (int i = 0; i < BonusPanels.Length; i++)
            {
                BonusPanels[i].Init(_bonuses[i]);
                if (_bonuses[i].State == DailyBonusState.Now)
                {
                    _currentGetBonusButton = BonusPanels[i].GetBonusButton;
                    _currentBonusId = i;
                }
            }

            // When no bonus is due, no claim handler is attached.
            if (_currentGetBonusButton != null)
            {
                UIEventListener.Get(_currentGetBonusButton).onClick = GetBonus;
            }
        }

        void GetBonus(GameObject go)
        {
            var dailyBonusModel = _bonuses[_currentBonusId];
            BonusPanels[_currentBonusId].StartGetBonusAnimation();

            dailyBonusModel.State = DailyBonusState.Taked;

            // Taken days build up as one pipe-separated string; e.g. claiming day 3 after days 1
            // and 2 stores "1|2|3".
            if (PlayerPrefs.HasKey("TakedDailyBonus"))
            {
                var value = PlayerPrefs.GetString("TakedDailyBonus");
                PlayerPrefs.SetString("TakedDailyBonus", value + "|" + dailyBonusModel.Day);
            }
            else
            {
                PlayerPrefs.SetString("TakedDailyBonus", dailyBonusModel.Day.ToString());
            }     

            GameManager.ShopManager.InAppController.AddCaps(dailyBonusModel.Gift);
            GameManager.DataManager.GiveawayManager.DailyBonusAvailable = false;
            // The delay lets the claim animation started above play before the dialog closes.
            StartCoroutine("HideWithDelay", 1.2f);
        }

        IEnumerator HideWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            
            AnimatedClose();
        }

        void ExitClicked(GameObject go)
        {
            AnimatedClose();
        }
    }
}
