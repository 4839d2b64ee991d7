using System;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    /// <summary>
    /// Something that draws power from one line. It is powered while its line is switched on and
    /// the line's control unit works.
    /// </summary>
    public class ElectricConsumerComponent : MonoBehaviour
    {
        public float PowerConsumption;

        public bool State { get; private set; }
        public ElectricSwitchComponent ConnectedSwitch { get; private set; }

        public event Action<bool> OnStateChanged;

        /// <summary>
        /// Moves the consumer to another line; null disconnects it.
        /// </summary>
        public void ConnectTo(ElectricSwitchComponent line)
        {
            if (ConnectedSwitch != null)
            {
                ConnectedSwitch.RemoveConsumer(this);
            }
            ConnectedSwitch = line;
            if (line != null)
            {
                line.AddConsumer(this);
            }
            RefreshState();
        }

        public void RefreshState()
        {
            bool state = ConnectedSwitch != null && ConnectedSwitch.IsPowered;
            if (state != State)
            {
                State = state;
                if (OnStateChanged != null)
                {
                    OnStateChanged(state);
                }
            }
        }

        private void OnDestroy()
        {
            if (ConnectedSwitch != null)
            {
                ConnectedSwitch.RemoveConsumer(this);
            }
        }
    }
}
