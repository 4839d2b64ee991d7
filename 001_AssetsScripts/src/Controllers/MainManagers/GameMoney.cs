using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// The player's coins, kept in PlayerPrefs. Every write reports the new total.
    /// </summary>
    public class GameMoney
    {
        private const string MoneyKey = "Money";

        public event Action<int> OnMoneyChanged;

        public int GetMoneyAmount()
        {
            return int.Parse(PlayerPrefs.GetString(MoneyKey, "0"));
        }

        /// <summary>
        /// Stores the new total; delta is the change that led to it, logged with it.
        /// </summary>
        public void WriteMoney(int newTotal, int delta)
        {
            PlayerPrefs.SetString(MoneyKey, newTotal.ToString());
            PlayerPrefs.Save();
            Debug.Log("Money: " + newTotal + " (" + (delta >= 0 ? "+" : string.Empty) + delta + ")");
            if (OnMoneyChanged != null)
            {
                OnMoneyChanged(newTotal);
            }
        }

        /// <summary>
        /// Pays only when the coins cover the price.
        /// </summary>
        public bool PayPrice(int price)
        {
            int amount = GetMoneyAmount();
            if (amount < price)
            {
                return false;
            }
            WriteMoney(amount - price, -price);
            return true;
        }
    }
}
