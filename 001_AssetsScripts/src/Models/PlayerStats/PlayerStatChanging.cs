/*
 * Holds a stat read from JSON that drains over time at its change speed and can be changed
 * directly. After each change the value is kept in range and sorted into the Zero, Low or Normal
 * state. Subscribers are told only when the state changes.
 */
using System;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Base;

namespace Assets.Scripts.Models.PlayerStats
{
	public class PlayerStatChanging
	{
		public string StatName;
		public string StatNameLocalized;
		public string StatIcon;
		public float MinValue;
		public float LowValue;
		public float MaxValue;
		public float CurrentValue;
		public float DefaultValue;
		public float BaseChangeSpeed;
		public PlayerStatState CurrentState;
		public Action<PlayerStatState> OnStateChange;
		
		public void Initialize(JSONObject statJson)
		{
			StatName = statJson["name"].str;
			StatNameLocalized = statJson["localized_name"].str;
			StatIcon = statJson["icon"].str;
			MinValue = statJson["min_value"].n;
			MaxValue = statJson["max_value"].n;
			LowValue = statJson["low_value"].n;
			DefaultValue = statJson["default_value"].n;
			BaseChangeSpeed = statJson["change_speed"].n;
			// CheckValue is not called here, so CurrentState keeps the enum's default until the
			// first update.
			CurrentValue = DefaultValue;
		}

        public void UpdateStat(float changeAmount)
        {
            CurrentValue += changeAmount;
            CheckValue();
        }

        public void UpdateOnTime(float deltaTime)
        {
            // The value falls by deltaTime times BaseChangeSpeed; for example, speed 2 over 0.5
            // seconds takes off 1.
            CurrentValue -= deltaTime * BaseChangeSpeed;
            CheckValue();
        }

        /// <summary>
        /// Clamps to MinValue at or below the minimum, which gives Zero. Above the minimum up to
        /// LowValue inclusive, it gives Low. Above LowValue it is clamped to MaxValue and gives
        /// Normal. With min 0, low 20 and max 100, a value of 20 is Low, 20.1 is Normal and 130
        /// becomes 100.
        /// </summary>
        void CheckValue()
        {
            if (CurrentValue <= MinValue)
            {
                CurrentValue = MinValue;
                if(CurrentState != PlayerStatState.Zero)
                {
                    CurrentState = PlayerStatState.Zero;
                    SendStateUpdate();
                }
            }
            else if (CurrentValue > MinValue && CurrentValue <= LowValue)
            {
                if (CurrentState != PlayerStatState.Low)
                {
                    CurrentState = PlayerStatState.Low;
                    SendStateUpdate();
                }
            }
            else if (CurrentValue > LowValue)
            {
                if (CurrentValue > MaxValue)
                {
                    CurrentValue = MaxValue;
                }
                if (CurrentState != PlayerStatState.Normal)
                {
                    CurrentState = PlayerStatState.Normal;
                    SendStateUpdate();
                }
            }
        }

		void SendStateUpdate()
		{
			if (OnStateChange != null)
			{
				OnStateChange(CurrentState);
			}
		}
	}
}
