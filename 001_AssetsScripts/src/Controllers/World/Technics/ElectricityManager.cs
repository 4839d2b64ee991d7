using System;
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// The scene's electricity parts: control units by Id, lines by LineId, generators and fuel
    /// tanks. A line's id names its control unit, which is how lines find their unit after a load.
    /// </summary>
    public class ElectricityManager : MonoBehaviour
    {
        public Dictionary<string, ElectricalControlUnitInteractive> ControlUnits { get; private set; }
        public Dictionary<string, ElectricSwitchComponent> Switches { get; private set; }
        public List<ElectricGeneratorInteractive> Generators { get; private set; }
        public List<FuelTankInteractive> FuelTanks { get; private set; }

        private Dictionary<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel> _brokenEcus;

        public void Init(GameManager gameManager)
        {
            ControlUnits = new Dictionary<string, ElectricalControlUnitInteractive>();
            Switches = new Dictionary<string, ElectricSwitchComponent>();
            Generators = new List<ElectricGeneratorInteractive>();
            FuelTanks = new List<FuelTankInteractive>();
            _brokenEcus = new Dictionary<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel>();
        }

        public string GetIdForEcu()
        {
            return "Ecu" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Keeps a loaded unit whose saved Id was already taken until RestoreFromModel.
        /// </summary>
        public void AddBrokenEcu(ElectricalControlUnitInteractive ecu, ElectricalControlUnitSaveModel model)
        {
            _brokenEcus[ecu] = model;
        }

        /// <summary>
        /// Registers the kept units, under a new Id when theirs is still taken, then attaches every
        /// free line to the unit its LineId names.
        /// </summary>
        public void RestoreFromModel()
        {
            foreach (KeyValuePair<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel> broken in _brokenEcus)
            {
                if (!broken.Key.FinishSetModel(broken.Value))
                {
                    broken.Value.Id = GetIdForEcu();
                    broken.Key.FinishSetModel(broken.Value);
                }
            }
            _brokenEcus.Clear();
            foreach (ElectricSwitchComponent line in FindObjectsOfType<ElectricSwitchComponent>())
            {
                if (line.ParentEcu != null || string.IsNullOrEmpty(line.LineId))
                {
                    continue;
                }
                foreach (ElectricalControlUnitInteractive ecu in ControlUnits.Values)
                {
                    if (line.LineId.StartsWith(ecu.Id + "_"))
                    {
                        ecu.AddSwitch(line);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A new line gets an id of its own until a control unit renames it.
        /// </summary>
        public void RegisterSwitch(ElectricSwitchComponent line)
        {
            if (string.IsNullOrEmpty(line.LineId))
            {
                line.LineId = "Switch" + Guid.NewGuid().ToString("N");
            }
            if (!Switches.ContainsKey(line.LineId))
            {
                Switches.Add(line.LineId, line);
            }
        }

        /// <summary>
        /// Connects every line, generator and fuel tank that has no control unit yet to this one.
        /// </summary>
        public void ConnectFreePartsTo(ElectricalControlUnitInteractive ecu)
        {
            foreach (ElectricSwitchComponent line in new List<ElectricSwitchComponent>(Switches.Values))
            {
                if (line.ParentEcu == null)
                {
                    ecu.AddSwitch(line);
                }
            }
            foreach (ElectricGeneratorInteractive generator in Generators)
            {
                if (generator.ParentEcu == null)
                {
                    generator.ParentEcu = ecu;
                    ecu.AddGenerator(generator);
                }
            }
            foreach (FuelTankInteractive tank in FuelTanks)
            {
                if (tank.ParentEcu == null)
                {
                    tank.ParentEcu = ecu;
                    ecu.AddFuelTank(tank);
                }
            }
        }
    }
}
