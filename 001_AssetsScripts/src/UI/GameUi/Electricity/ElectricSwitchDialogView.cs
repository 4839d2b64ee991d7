/*
 * Dialog bound to one line switch by SetDataContext. It redraws every frame while bound and
 * toggles the switch. Each press of the unit button moves the switch to the scene's next control
 * unit, then to none, then back to the first.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// Shows a line's state, consumption and control unit; it switches the line and moves it to
    /// the next control unit of the scene, past the last one to none.
    /// </summary>
    public class ElectricSwitchDialogView : UiBaseDialogView
    {
        public UILabel StateLabel;
        public UILabel PowerLabel;
        public UILabel EcuLabel;
        public GameObject SwitchButton;
        public GameObject NextEcuButton;
        public GameObject CloseButton;

        private ElectricSwitchComponent _switchComponent;

        protected override void OnInitialize()
        {
            // The buttons act on the bound switch, so SetDataContext must run before the dialog is
            // used.
            UIEventListener.Get(SwitchButton).onClick += go => _switchComponent.Switch();
            UIEventListener.Get(NextEcuButton).onClick += OnNextEcuClicked;
            UIEventListener.Get(CloseButton).onClick += go => AnimatedClose();
        }

        public void SetDataContext(ElectricSwitchComponent switchComponent)
        {
            _switchComponent = switchComponent;
            Refresh();
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (_switchComponent != null)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            StateLabel.text = Localization.Get(_switchComponent.State ? "ui-switch_on" : "ui-switch_off");
            PowerLabel.text = _switchComponent.CurrentPowerConsumption.ToString("F0");
            EcuLabel.text = _switchComponent.ParentEcu != null ? _switchComponent.ParentEcu.Id : Localization.Get("ui-not_connected");
        }

        private void OnNextEcuClicked(GameObject go)
        {
            // Units follow the order of the manager's ControlUnits values, copied again on each
            // click.
            var units = new List<ElectricalControlUnitInteractive>(GameManager.LevelManager.ElectricityManager.ControlUnits.Values);
            ElectricalControlUnitInteractive current = _switchComponent.ParentEcu;
            // Taken from the current unit before it is detached; with no unit, IndexOf gives -1
            // and the first unit comes next.
            int next = units.IndexOf(current) + 1;
            if (current != null)
            {
                // Detaching clears the parent unit, the unit's entry and the line id, then
                // registers the switch with the manager again before any new unit takes it.
                _switchComponent.ParentEcu = null;
                current.RemoveSwitch(_switchComponent);
                _switchComponent.LineId = null;
                GameManager.LevelManager.ElectricityManager.RegisterSwitch(_switchComponent);
            }
            // Past the last unit the switch stays detached. With two units, a switch on the second
            // gets 2 and ends with no unit.
            if (next < units.Count)
            {
                units[next].AddSwitch(_switchComponent);
            }
            Refresh();
        }
    }
}
