/*
 * Acts as the control unit of an electricity network. It registers itself by Id in the electricity
 * manager's ControlUnits, keeps the switches attached to it keyed by line id, and hands power
 * bookkeeping to a PowerEcuManager and fuel bookkeeping to a FuelEcuManager that it creates in
 * Init. Its EcuState is changed only through ChangeStateTo, which also sets MainSwitch, recolors
 * the mesh and raises StateChanged. Use toggles the unit on and off, while the fuel manager,
 * advanced from Update, moves it between Working and NotEnoughFuel. Init has to run before
 * FirstInit, SetModel or Use, since they all reach the manager it stores.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit
{
    public class ElectricalControlUnitInteractive :
        ElectricitySystemPart, IBaseInteractive, ILongTapInteractive
    {
        #region properties
        /// <summary>
        /// The state is saved as an int by GetModel and read back through ChangeStateTo.
        /// </summary>
        public EcuState State
        {
            get; private set;
        }

        public string Id;
        /// <summary>
        /// These values come from the power and fuel managers that Init creates, so they cannot be
        /// read before Init.
        /// </summary>
        public float MaxProducePower
        {
            get { return _powerEcuManager.MaxProducePower; }
        }
        public float CurrentProducePower
        {
            get { return _powerEcuManager.CurrentProducePower; }
        }
        public float CurrentPowerConsumption
        {
            get { return _powerEcuManager.CurrentPowerConsumption; }
        }
        public float MaxPowerConsumption
        {
            get { return _powerEcuManager.MaxPowerConsumption; }
        }

        public float MaxFuel
        {
            get { return _fuelEcuManager.MaxFuel; }
        }
        public float CurrentFuel
        {
            get { return _fuelEcuManager.CurrentFuel; }
        }

        public float MaxFuelConsumption
        {
            get { return _fuelEcuManager.MaxFuelConsumption; }
        }
        public float CurrentFuelConsumptionPerHour
        {
            get { return _fuelEcuManager.CurrentFuelConsumptionPerHour; }
        }
        public float CurrentFuelConsumptionPerSec
        {
            get { return _fuelEcuManager.CurrentFuelConsumptionPerSec; }
        }

        #endregion

        /// <summary>
        /// Keyed by line id, of the form "&lt;Id&gt;_&lt;n&gt;" as assigned in AddSwitch.
        /// </summary>
        public Dictionary<string, ElectricSwitchComponent> ConnectedSwitches;

        /// <summary>
        /// Raised only when ChangeStateTo actually changes the state.
        /// </summary>
        public Action <EcuState>StateChanged;

        /// <summary>
        /// ChangeStateTo sets this to true on Working and to false on NotEnoughPower. Use also sets
        /// it directly before it validates power.
        /// </summary>
        public bool MainSwitch = false;

        public ItemBase Item;
        public MeshRenderer EcuMeshRenderer;

        private GameManager _gameManager;
        private ElectricityManager _electricityManager;
        private PowerEcuManager _powerEcuManager;
        private FuelEcuManager _fuelEcuManager;
        private StringBuilder _stringBuilder;
        private bool _isInitialized;

        /// <summary>
        /// The id, the state, the power consumption and the parts of the unit are saved.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            ElectricalControlUnitSaveModel resultModel = new ElectricalControlUnitSaveModel();
            resultModel.Id = Id;
            resultModel.State = (int)State;
            resultModel.CurrentPowerConsumption = this.CurrentPowerConsumption;
            _electricityManager.SaveParts(this, resultModel);
            return resultModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // If another unit is already registered under the saved Id, this one is not
            // registered. Instead it is handed to AddBrokenEcu together with its model.
            ElectricalControlUnitSaveModel model = saveModel as ElectricalControlUnitSaveModel;
            if (model != null)
            {
                Id = model.Id;
                if (!_electricityManager.ControlUnits.ContainsKey(Id))
                {
                    FinishSetModel(model);
                }
                else
                {
                    _electricityManager.AddBrokenEcu(this, model);
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the Id is already taken. Otherwise it registers
        /// the unit, restores its state and then restores its parts.
        /// </summary>
        public bool FinishSetModel(ElectricalControlUnitSaveModel model)
        {
            if (!_electricityManager.ControlUnits.ContainsKey(model.Id))
            {
                Id = model.Id;
                _electricityManager.ControlUnits.Add(Id, this);
                // Restores the int that GetModel stored. Going through ChangeStateTo also sets
                // MainSwitch and the color; the parts follow it.
                ChangeStateTo((EcuState)model.State);
                _electricityManager.RestoreParts(this, model);
                return true;
            }
            else return false;
        }
        #region initialization
        public override void Init(GameManager gameManager, ItemBase item)
        {
            // Creates the switch dictionary and both managers, and colors the mesh from the
            // current State. Registration happens later, in FirstInit or in the loading path.
            _gameManager = gameManager;
            Item = item;
            _electricityManager = gameManager.LevelManager.ElectricityManager;
            ConnectedSwitches = new Dictionary<string, ElectricSwitchComponent>();
            _powerEcuManager = new PowerEcuManager(this);
            _fuelEcuManager = new FuelEcuManager(this);
            MainGameObject = this.gameObject;
            SwitchButtonColor(State);
            _isInitialized = true;
        }

        /// <summary>
        /// Used for a new unit: it gets a fresh Id from the manager and is registered under it.
        /// Dictionary.Add throws if that key already exists.
        /// </summary>
        public void FirstInit()
        {
            Id = _electricityManager.GetIdForEcu();
            _electricityManager.ControlUnits.Add(Id, this);
        }
        #endregion
        private void Update()
        {
            if (_isInitialized)
            {
                // The fuel manager advances only after Init, because it is created there.
                _fuelEcuManager.ManualUpdate();
            }
        }

        #region IBaseInteractive
        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }
        #endregion
        public bool Use(PlayerViewController pvc = null)
        {
            // The None state matches no case, so Use has no effect while the unit is in it.
            switch (State)
            {
                case EcuState.NotEnoughFuel:
                    {
                        // Both not-enough states are handled the same way. The manager is asked to
                        // produce enough power for the current consumption, and the unit switches
                        // to Working only if that power then validates. Otherwise all generators
                        // are turned off and the state stays as it was.
                        MainSwitch = true;
                        _powerEcuManager.OptimizeProducePower(CurrentPowerConsumption);
                        if (_powerEcuManager.ValidatePower(CurrentPowerConsumption))
                        {
                            ChangeStateTo(EcuState.Working);
                        }
                        else
                        {
                            _powerEcuManager.DisableAllGenerators();
                        }
                    }
                    break;
                case EcuState.NotEnoughPower:
                    {
                        MainSwitch = true;
                        _powerEcuManager.OptimizeProducePower(CurrentPowerConsumption);
                        if (_powerEcuManager.ValidatePower(CurrentPowerConsumption))
                        {
                            ChangeStateTo(EcuState.Working);
                        }
                        else
                        {
                            _powerEcuManager.DisableAllGenerators();
                        }
                    }
                    break;
                case EcuState.Working:
                    {
                        // Turning the unit off always passes through NotEnoughPower and shuts down
                        // every generator.
                        MainSwitch = false;
                        ChangeStateTo(EcuState.NotEnoughPower);
                        _powerEcuManager.DisableAllGenerators();
                    }
                    break;
            }
            

            return true;
        }

        public void ByLongTapUse()
        {
            ElectricalControlUnitDialogView dialogView = _gameManager.DisplayManager.ShowDialogView("ECUDialogView") as ElectricalControlUnitDialogView;
            if (dialogView != null)
            {
                dialogView.SetDataContext(this, _electricityManager);
            }
        }

        /// <summary>
        /// Links the switch to this unit, subscribes to its events, and makes sure its line id
        /// belongs to this unit before adding it here and to the manager.
        /// </summary>
        public void AddSwitch(ElectricSwitchComponent newSwitch)
        {
            newSwitch.ParentEcu = this;
            newSwitch.OnSwitchStateChanged += OnSwitchStateChanged;
            newSwitch.OnLineConsumptionChanged += OnLineConsumptionChanged;
            // An id still containing "Switch" is dropped from the manager's table, because the
            // switch is about to be re-keyed under this unit.
            if (newSwitch.LineId.Contains("Switch") && _electricityManager.Switches.ContainsKey(newSwitch.LineId))
            {
                _electricityManager.Switches.Remove(newSwitch.LineId);
            }
            if (!newSwitch.LineId.Contains(Id))
            {
                // An id without this unit's Id is replaced. For example, a unit "E3" with slots 0
                // and 1 already in use renames a switch "Lamp" to "E3_2".
                newSwitch.LineId = Id + '_' + GetSwitchIdForCurrentEcu();
            }
            // Dictionary.Add throws if another connected switch already has this line id.
            ConnectedSwitches.Add(newSwitch.LineId, newSwitch);
            if (!_electricityManager.Switches.ContainsKey(newSwitch.LineId))
            {
                _electricityManager.Switches.Add(newSwitch.LineId, newSwitch);
            }

        }
        public void RemoveSwitch(ElectricSwitchComponent removableSwitch)
        {
            // Unsubscribing comes first, so the switch stops updating this unit's consumption
            // whether or not it was registered.
            removableSwitch.OnSwitchStateChanged -= OnSwitchStateChanged;
            removableSwitch.OnLineConsumptionChanged -= OnLineConsumptionChanged;

            if (ConnectedSwitches.ContainsKey(removableSwitch.LineId))
            {
                ConnectedSwitches.Remove(removableSwitch.LineId);
            }
            if (_electricityManager.Switches.ContainsKey(removableSwitch.LineId))
            {
                _electricityManager.Switches.Remove(removableSwitch.LineId);
            }
        }
        #region generator
        public void AddGenerator(ElectricGeneratorInteractive newGenerator)
        {
            _powerEcuManager.AddGenerator(newGenerator);
        }
        public void RemoveGenerator(ElectricGeneratorInteractive removableGenerator)
        {
            _powerEcuManager.RemoveGenerator(removableGenerator);
        }


        #endregion
        #region tank
        public void AddFuelTank(FuelTankInteractive newFuelTank)
        {
            _fuelEcuManager.AddFuelTank(newFuelTank);
        }
        public void RemoveFuelTank(FuelTankInteractive removableFuelTank)
        {
            _fuelEcuManager.RemoveFuelTank(removableFuelTank);
        }

        #endregion
        private int _switchIdCounter = 0;
        /// <summary>
        /// The counter is never reset and only counts upward to the first free
        /// "&lt;Id&gt;_&lt;n&gt;" key, so freed numbers below it are not reused.
        /// </summary>
        public string GetSwitchIdForCurrentEcu()
        {
            while (ConnectedSwitches.ContainsKey(Id + '_' + _switchIdCounter))
            {
                _switchIdCounter++;
            }
            return _switchIdCounter.ToString();
        }
        public void RefreshMaxFuelConsumtion(ElectricGeneratorInteractive generator, bool toAdd)
        {
            // Both fuel refreshes are passed straight to the fuel manager, which keeps the running
            // totals.
            _fuelEcuManager.RefreshMaxFuelConsumtion(generator, toAdd);
        }

        public void RefreshCurrentFuelConsumption(ElectricGeneratorInteractive generator)
        {
            _fuelEcuManager.RefreshCurrentFuelConsumption(generator);
        }
        #region state
        public void ChangeStateTo(EcuState newState)
        {
            // Setting the same state again does nothing: no log entry, no recolor and no event.
            if (State != newState)
            {
                Debug.Log(newState);
                State = newState;
                if (newState == EcuState.NotEnoughPower)
                {
                    MainSwitch = false;
                }

                if (newState == EcuState.Working)
                {
                    MainSwitch = true;
                }

                SwitchButtonColor(State);
                if (StateChanged != null)
                {
                    StateChanged(State);
                }
            }
        }
        private void OnSwitchStateChanged(ElectricSwitchComponent changedSwitch)
        {
            // The switch's whole consumption is passed, with its on/off state used as the add flag
            // and true as the last argument.
            _powerEcuManager.RefreshCurrentPowerConsumption(
                changedSwitch,
                changedSwitch.CurrentPowerConsumption,
                changedSwitch.State,
                true);
        }
        private void OnLineConsumptionChanged(ElectricSwitchComponent changedSwitch ,float powerConsumptionDelta, bool toAdd)
        {
            // Consumption changes on a line count only while its switch is on. Then only the delta
            // is passed, with false as the last argument.
            if (changedSwitch.State)
            {
                _powerEcuManager.RefreshCurrentPowerConsumption(
                    changedSwitch,
                    powerConsumptionDelta,
                    toAdd,
                    false);
            }
        }
        #endregion
        private void SwitchButtonColor(EcuState state)
        {
            // Each state has its own color: gray for None, yellow for no fuel, red for no power
            // and green for working.
            switch (state)
            {
                case EcuState.None: EcuMeshRenderer.material.color = Color.gray; break;
                case EcuState.NotEnoughFuel: EcuMeshRenderer.material.color = Color.yellow; break;
                case EcuState.NotEnoughPower: EcuMeshRenderer.material.color = Color.red; break;
                case EcuState.Working: EcuMeshRenderer.material.color = Color.green; break;
            }
        }

        private void OnDestroy()
        {
            // The entry is removed only if it points to this instance, so a duplicate unit handed
            // to AddBrokenEcu never unregisters the original with the same Id.
            if (_electricityManager.ControlUnits.ContainsKey(Id) && _electricityManager.ControlUnits[Id] == this)
            {
                _electricityManager.ControlUnits.Remove(Id);
            }
        }
    }
}
