using System.Collections.Generic;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    /// <summary>
    /// Power bookkeeping for one control unit: the connected generators and the consumption of its
    /// lines that are switched on. A unit without generators stays in state None; a generator
    /// joining a working unit (as a restored one) runs as the consumption needs.
    /// </summary>
    public class PowerEcuManager
    {
        public ElectricalControlUnitInteractive ParentEcu { get; private set; }

        public float CurrentPowerConsumption { get; private set; }

        public float MaxPowerConsumption
        {
            get
            {
                float power = 0;
                foreach (ElectricSwitchComponent line in ParentEcu.ConnectedSwitches.Values)
                {
                    power += line.CurrentPowerConsumption;
                }
                return power;
            }
        }

        public float MaxProducePower
        {
            get
            {
                float power = 0;
                foreach (ElectricGeneratorInteractive generator in _generators)
                {
                    power += generator.Power;
                }
                return power;
            }
        }

        public float CurrentProducePower
        {
            get
            {
                float power = 0;
                foreach (ElectricGeneratorInteractive generator in _generators)
                {
                    if (generator.IsWorking)
                    {
                        power += generator.Power;
                    }
                }
                return power;
            }
        }

        private readonly List<ElectricGeneratorInteractive> _generators = new List<ElectricGeneratorInteractive>();

        public PowerEcuManager(ElectricalControlUnitInteractive parentEcu)
        {
            ParentEcu = parentEcu;
        }

        public void AddGenerator(ElectricGeneratorInteractive generator)
        {
            if (_generators.Contains(generator))
            {
                return;
            }
            _generators.Add(generator);
            ParentEcu.RefreshMaxFuelConsumtion(generator, true);
            if (ParentEcu.State == EcuState.None)
            {
                ParentEcu.ChangeStateTo(EcuState.NotEnoughPower);
            }
            if (ParentEcu.State == EcuState.Working)
            {
                OptimizeProducePower(CurrentPowerConsumption);
            }
        }

        public void RemoveGenerator(ElectricGeneratorInteractive generator)
        {
            if (!_generators.Contains(generator))
            {
                return;
            }
            SetGeneratorWorking(generator, false);
            ParentEcu.RefreshMaxFuelConsumtion(generator, false);
            _generators.Remove(generator);
            if (_generators.Count == 0)
            {
                ParentEcu.ChangeStateTo(EcuState.None);
            }
        }

        /// <summary>
        /// Runs generators in connection order until their output covers the required power, at
        /// least one of them; the rest are stopped.
        /// </summary>
        public void OptimizeProducePower(float requiredPower)
        {
            float power = 0;
            foreach (ElectricGeneratorInteractive generator in _generators)
            {
                bool needed = power == 0 || power < requiredPower;
                SetGeneratorWorking(generator, needed);
                if (needed)
                {
                    power += generator.Power;
                }
            }
        }

        public bool ValidatePower(float requiredPower)
        {
            return CurrentProducePower > 0 && CurrentProducePower >= requiredPower;
        }

        public void DisableAllGenerators()
        {
            foreach (ElectricGeneratorInteractive generator in _generators)
            {
                SetGeneratorWorking(generator, false);
            }
        }

        /// <summary>
        /// A whole line is added or removed when its switch flips; otherwise only the change of a
        /// switched-on line is applied. While the unit works, the generators follow the new
        /// consumption, and the unit drops to NotEnoughPower when they cannot cover it.
        /// </summary>
        public void RefreshCurrentPowerConsumption(ElectricSwitchComponent line, float power, bool toAdd, bool wholeLine)
        {
            CurrentPowerConsumption += toAdd ? power : -power;
            if (ParentEcu.State == EcuState.Working)
            {
                OptimizeProducePower(CurrentPowerConsumption);
                if (!ValidatePower(CurrentPowerConsumption))
                {
                    DisableAllGenerators();
                    ParentEcu.ChangeStateTo(EcuState.NotEnoughPower);
                }
            }
        }

        private void SetGeneratorWorking(ElectricGeneratorInteractive generator, bool working)
        {
            if (generator.IsWorking != working)
            {
                generator.IsWorking = working;
                ParentEcu.RefreshCurrentFuelConsumption(generator);
            }
        }
    }
}
