/*
 * Models one switchable power line. Consumers register on it, it keeps their summed consumption,
 * and it tells each consumer to refresh whenever its own state or its control unit's state
 * changes. Assigning ParentEcu subscribes the line to that unit's StateChanged, and replacing or
 * clearing it unsubscribes. Start registers the line with the scene's ElectricityManager.
 * OnDestroy detaches the line from its unit or, when it has no unit, removes it from the manager
 * by LineId.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    /// <summary>
    /// A line with a switch. Its consumers draw power while it is on and its control unit works;
    /// the line's consumption is the sum of its consumers'.
    /// </summary>
    public class ElectricSwitchComponent : MonoBehaviour
    {
        public string LineId { get; set; }
        public bool State { get; private set; }
        public float CurrentPowerConsumption { get; private set; }

        /// <summary>
        /// A line that is on is switched off before it moves to another unit, so each unit only
        /// counts the lines it saw switched on.
        /// </summary>
        public ElectricalControlUnitInteractive ParentEcu
        {
            get { return _parentEcu; }
            set
            {
                if (State)
                {
                    // Forcing false rather than toggling means consumers are refreshed while the
                    // old unit is still the parent.
                    Switch(false, true);
                }
                if (_parentEcu != null)
                {
                    // Unsubscribing keeps the old unit's state changes from refreshing this line's
                    // consumers after the move.
                    _parentEcu.StateChanged -= OnEcuStateChanged;
                }
                _parentEcu = value;
                if (_parentEcu != null)
                {
                    _parentEcu.StateChanged += OnEcuStateChanged;
                }
            }
        }

        public bool IsPowered
        {
            // All three must hold; for example, a switched-on line whose unit reports
            // NotEnoughFuel is not powered.
            get { return State && _parentEcu != null && _parentEcu.State == EcuState.Working; }
        }

        public event Action<ElectricSwitchComponent> OnSwitchStateChanged;
        public event Action<ElectricSwitchComponent, float, bool> OnLineConsumptionChanged;

        private ElectricalControlUnitInteractive _parentEcu;
        private readonly List<ElectricConsumerComponent> _consumers = new List<ElectricConsumerComponent>();
        private ElectricityManager _electricityManager;

        /// <summary>
        /// Without arguments the switch toggles; with setState it takes the given state.
        /// </summary>
        public void Switch(bool state = false, bool setState = false)
        {
            // Switch() toggles, Switch(true, true) turns the line on, and Switch(true) alone
            // ignores state and toggles.
            bool newState = setState ? state : !State;
            // When the state would not change this is a no-op: no event fires and consumers are
            // not refreshed.
            if (newState == State)
            {
                return;
            }
            State = newState;
            if (OnSwitchStateChanged != null)
            {
                OnSwitchStateChanged(this);
            }
            RefreshConsumers();
        }

        public void AddConsumer(ElectricConsumerComponent consumer)
        {
            // Duplicates are not checked: adding the same consumer twice counts its consumption
            // twice, and each RemoveConsumer call takes off one copy.
            _consumers.Add(consumer);
            ChangeConsumption(consumer.PowerConsumption, true);
        }

        public void RemoveConsumer(ElectricConsumerComponent consumer)
        {
            // Only a consumer actually in the list lowers the total, so removing an unknown one
            // leaves consumption unchanged.
            if (_consumers.Remove(consumer))
            {
                ChangeConsumption(consumer.PowerConsumption, false);
            }
        }

        private void ChangeConsumption(float power, bool toAdd)
        {
            // The total is adjusted by a delta rather than recomputed: consumers of 5 and 3 give
            // 8, and removing the 5 leaves 3. It counts every consumer whether or not the line is
            // on.
            CurrentPowerConsumption += toAdd ? power : -power;
            if (OnLineConsumptionChanged != null)
            {
                // Listeners receive the delta and its direction, not the new total.
                OnLineConsumptionChanged(this, power, toAdd);
            }
        }

        private void OnEcuStateChanged(EcuState state)
        {
            RefreshConsumers();
        }

        private void RefreshConsumers()
        {
            // ToArray iterates over a copy, so a consumer's RefreshState can add or remove
            // consumers without breaking the loop.
            foreach (ElectricConsumerComponent consumer in _consumers.ToArray())
            {
                consumer.RefreshState();
            }
        }

        private void Start()
        {
            // The manager is looked up once; if the scene has none, the line stays unregistered.
            _electricityManager = FindObjectOfType<ElectricityManager>();
            if (_electricityManager != null)
            {
                _electricityManager.RegisterSwitch(this);
            }
        }

        private void OnDestroy()
        {
            if (_parentEcu != null)
            {
                // The unit is kept in a local because clearing ParentEcu switches the line off and
                // unsubscribes before the unit is told to drop it.
                ElectricalControlUnitInteractive ecu = _parentEcu;
                ParentEcu = null;
                ecu.RemoveSwitch(this);
            }
            else if (_electricityManager != null && LineId != null)
            {
                // A line with no unit is removed from the manager directly by its LineId.
                _electricityManager.Switches.Remove(LineId);
            }
        }
    }
}
