/*
 * Keeps the fuel totals for one control unit and feeds its generators from the connected tanks.
 * Capacity and fuel level change incrementally as tanks are added or removed, while the fuel level
 * is fully recounted after every draw. Fuel consumption is a running total that generators adjust
 * as they start or stop. ManualUpdate, called every frame by the unit, pulls one cell at a time
 * into an internal buffer, burns it down at the per-second rate, and moves the unit between
 * Working and NotEnoughFuel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public class FuelEcuManager
    {
        public ElectricalControlUnitInteractive ParentEcu
        {
            get; private set;
        }

        #region Fuel properties
        public List<FuelTankInteractive> ConnectedFuelTanks
        {
            get; private set;
        }
        /// <summary>
        /// содержит общее максимальное количество топлива
        /// </summary>
        public float MaxFuel
        {
            get; private set;
        }

        /// <summary>
        /// содержит текущее количество топлива в блоке управления
        /// </summary>
        public float CurrentFuel
        {
            get; private set;
        }

        /// <summary>
        /// содержит максимальный расход топлива ТП всех генераторов, указанных в блоке
        /// </summary>
        public float MaxFuelConsumption
        {
            get; private set;
        }

        /// <summary>
        /// содержит текущий расход топлива ТП всех генераторов, указанных в блоке
        /// </summary>
        public float CurrentFuelConsumptionPerHour
        {
            get { return _currentFuelConsumptionPerHour; }
            private set
            {
                _currentFuelConsumptionPerHour = value;
                // The per-second rate is always derived from the hourly one. For example, 36 per
                // hour gives 0.01 per second.
                CurrentFuelConsumptionPerSec = _currentFuelConsumptionPerHour / 3600f;
            }
        }
        /// <summary>
        /// расход топлива в секунду
        /// </summary>
        public float CurrentFuelConsumptionPerSec { get; private set; }
        #region private fields
        /// <summary>
        /// The timer spaces fuel steps about one second apart. The buffer holds what is left of the
        /// last cell drawn into the unit.
        /// </summary>
        private float _getFuelTimer = 0;
        private float _currentFuelInEcu = 0f;
        private float _currentFuelConsumptionPerHour = 0f;
        #endregion
        #endregion
        public FuelEcuManager(ElectricalControlUnitInteractive parentControlUnit)
        {
            ParentEcu = parentControlUnit;
            ConnectedFuelTanks = new List<FuelTankInteractive>();
            // Assigning the hourly rate also sets the per-second rate through its setter.
            CurrentFuelConsumptionPerHour = CurrentFuelConsumptionPerSec = MaxFuelConsumption = CurrentFuel = MaxFuel = 0;
        }

        public void ManualUpdate()
        {
            if (ParentEcu.State == EcuState.Working || 
                ParentEcu.State == EcuState.NotEnoughFuel)
            {
                _getFuelTimer += Time.deltaTime;
                // The timer is reset to 0 rather than reduced by 1, so any leftover fraction of a
                // second is dropped.
                if (_getFuelTimer >= 1)
                {
                    _getFuelTimer = 0;
                    //получаем топливо
                    if (_currentFuelInEcu <= 0f)
                    {
                        // A tick either draws a cell or burns fuel, never both. At 0.25 per second
                        // a cell gives 1, 0.75, 0.5, 0.25 and 0, and a new cell is drawn on the
                        // next tick, so each cell lasts about five seconds.
                        if (!RemoveFuelCell())
                        {
                            if (ParentEcu.State == EcuState.Working)
                            {
                                ParentEcu.ChangeStateTo(EcuState.NotEnoughFuel);
                            }
                        }
                        else
                        {
                            if (ParentEcu.State == EcuState.NotEnoughFuel)
                            {
                                ParentEcu.ChangeStateTo(EcuState.Working);
                            }
                            //если получилось поместить топливо в ЭБ то состояние ЭБ становится включен
                            _currentFuelInEcu += 1;
                        }
                    }
                    else
                    {
                        //потребляем
                        _currentFuelInEcu -= ParentEcu.CurrentFuelConsumptionPerSec;
                    }
                }
            }
        }

        #region ElectricGeneratorInteractiveOld connection perform
        /// <summary>
        /// отнимает одну ячейку топлива из всех баков ЭБ
        /// возвращает true если получилось
        /// </summary>
        /// <returns></returns>
        public bool RemoveFuelCell()
        {
            // The cell is taken from the first tank in list order that can give one. The fuel
            // level is recounted whether or not that worked.
            foreach (FuelTankInteractive tank in ConnectedFuelTanks)
            {
                if (tank.TryGetFuelCells(1))
                {
                    RefreshCurrentFuelLevel();
                    return true;
                }
            }
            RefreshCurrentFuelLevel();
            return false;
        }
        #endregion
        #region tank connection perform       
        public void AddFuelTank(FuelTankInteractive newFuelTank)
        {
            // A tank that is already connected is ignored, so its capacity is not counted twice.
            if (!ConnectedFuelTanks.Contains(newFuelTank))
            {
                RefreshMaxFuelLevel(newFuelTank, true);
                ConnectedFuelTanks.Add(newFuelTank);                
            }
        }
        public void RemoveFuelTank(FuelTankInteractive removableFuelTank)
        {
            if (ConnectedFuelTanks.Contains(removableFuelTank))
            {
                RefreshMaxFuelLevel(removableFuelTank, false);
                ConnectedFuelTanks.Remove(removableFuelTank);
            }
        }

        
        public void RefreshMaxFuelLevel(FuelTankInteractive fuelTank, bool toAdd)
        {
            // Capacity and fuel change by the tank's own amounts, using the tank's cell count at
            // the moment it is added or removed.
            if (toAdd)
            {
                MaxFuel += fuelTank.MaxFuelAmount;
                CurrentFuel += fuelTank.CurrentFuelCellsAmount;
            }
            else
            {
                MaxFuel -= fuelTank.MaxFuelAmount;
                CurrentFuel -= fuelTank.CurrentFuelCellsAmount;
            }
        }
        public void RefreshCurrentFuelLevel()
        {
            // The fuel level is rebuilt from scratch by summing the cells in every connected tank.
            CurrentFuel = 0;
            foreach (FuelTankInteractive tank in ConnectedFuelTanks)
            {
                CurrentFuel += tank.CurrentFuelCellsAmount;
            }
        }
        #endregion

        #region GeneratorConsumtionProparty
        public void RefreshMaxFuelConsumtion(ElectricGeneratorInteractive generator, bool toAdd)
        {
            if (toAdd)
            {
                MaxFuelConsumption += generator.FuelConsumption;
            }
            else
            {
                MaxFuelConsumption -= generator.FuelConsumption;
            }
        }

        public void RefreshCurrentFuelConsumption(ElectricGeneratorInteractive generator)
        {
            // The generator's consumption is added if it is now working and subtracted otherwise.
            // Each change of IsWorking must lead to exactly one call, or the total drifts.
            if (generator.IsWorking)
            {
                CurrentFuelConsumptionPerHour += generator.FuelConsumption;
            }
            else
            {
                CurrentFuelConsumptionPerHour -= generator.FuelConsumption;
            }
        }
        #endregion
    }
}
