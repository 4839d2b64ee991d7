/*
 * Dialog bound by SetDataContext to a control unit and the scene's electricity manager. It redraws
 * the unit's readings every frame while bound, and its buttons pass straight to the unit and the
 * manager.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// Shows a control unit's state, power and fuel; it turns the unit on or off and connects the
    /// scene's free lines, generators and fuel tanks to it.
    /// </summary>
    public class ElectricalControlUnitDialogView : UiBaseDialogView
    {
        public UILabel StateLabel;
        public UILabel ProducePowerLabel;
        public UILabel ConsumptionLabel;
        public UILabel FuelLabel;
        public GameObject PowerButton;
        public GameObject ConnectButton;
        public GameObject CloseButton;

        private ElectricalControlUnitInteractive _ecu;
        private ElectricityManager _electricityManager;

        protected override void OnInitialize()
        {
            UIEventListener.Get(PowerButton).onClick += go => _ecu.Use();
            // Uses the manager given together with the unit, so both must be set before the button
            // is pressed.
            UIEventListener.Get(ConnectButton).onClick += go => _electricityManager.ConnectFreePartsTo(_ecu);
            UIEventListener.Get(CloseButton).onClick += go => AnimatedClose();
        }

        public void SetDataContext(ElectricalControlUnitInteractive ecu, ElectricityManager electricityManager)
        {
            _ecu = ecu;
            _electricityManager = electricityManager;
            Refresh();
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (_ecu != null)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // The localization key is built from the state's text, so every state needs its own
            // key starting with "ui-ecu_state_".
            StateLabel.text = Localization.Get("ui-ecu_state_" + _ecu.State);
            // Each reading shows current over maximum, rounded to whole numbers: 12.6 of 100 shows
            // as "13/100".
            ProducePowerLabel.text = _ecu.CurrentProducePower.ToString("F0") + "/" + _ecu.MaxProducePower.ToString("F0");
            ConsumptionLabel.text = _ecu.CurrentPowerConsumption.ToString("F0") + "/" + _ecu.MaxPowerConsumption.ToString("F0");
            FuelLabel.text = _ecu.CurrentFuel.ToString("F0") + "/" + _ecu.MaxFuel.ToString("F0");
        }
    }
}
