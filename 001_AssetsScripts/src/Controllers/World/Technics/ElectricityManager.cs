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

        /// <summary>
        /// Starts the control units, generators and fuel tanks the scene was built with.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            ControlUnits = new Dictionary<string, ElectricalControlUnitInteractive>();
            Switches = new Dictionary<string, ElectricSwitchComponent>();
            Generators = new List<ElectricGeneratorInteractive>();
            FuelTanks = new List<FuelTankInteractive>();
            _brokenEcus = new Dictionary<ElectricalControlUnitInteractive, ElectricalControlUnitSaveModel>();
            foreach (ElectricitySystemPart part in FindObjectsOfType<ElectricitySystemPart>())
            {
                part.Init(gameManager, null);
            }
        }

        /// <summary>
        /// After the scene was set up and restored: a scene unit that no save model registered is a
        /// new one.
        /// </summary>
        private void Start()
        {
            foreach (ElectricalControlUnitInteractive ecu in FindObjectsOfType<ElectricalControlUnitInteractive>())
            {
                if (!ControlUnits.ContainsValue(ecu))
                {
                    ecu.FirstInit();
                }
            }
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
                Connect(ecu, line);
            }
            foreach (ElectricGeneratorInteractive generator in Generators)
            {
                Connect(ecu, generator);
            }
            foreach (FuelTankInteractive tank in FuelTanks)
            {
                Connect(ecu, tank);
            }
        }

        /// <summary>
        /// Writes the unit's parts into its model under the WorldIds of their objects.
        /// </summary>
        public void SaveParts(ElectricalControlUnitInteractive ecu, ElectricalControlUnitSaveModel model)
        {
            model.Generators = new List<string>();
            model.FuelTanks = new Dictionary<string, int>();
            model.Lines = new Dictionary<string, bool>();
            model.Consumers = new Dictionary<string, string>();
            foreach (GlobalIDComponent part in FindObjectsOfType<GlobalIDComponent>())
            {
                ElectricGeneratorInteractive generator = part.GetComponent<ElectricGeneratorInteractive>();
                FuelTankInteractive tank = part.GetComponent<FuelTankInteractive>();
                ElectricSwitchComponent line = part.GetComponent<ElectricSwitchComponent>();
                ElectricConsumerComponent consumer = part.GetComponent<ElectricConsumerComponent>();
                if (generator != null && generator.ParentEcu == ecu)
                {
                    model.Generators.Add(part.WorldId);
                }
                if (tank != null && tank.ParentEcu == ecu)
                {
                    model.FuelTanks[part.WorldId] = tank.CurrentFuelCellsAmount;
                }
                if (line != null && line.ParentEcu == ecu)
                {
                    model.Lines[part.WorldId] = line.State;
                }
                if (consumer != null && consumer.ConnectedSwitch != null && consumer.ConnectedSwitch.ParentEcu == ecu)
                {
                    model.Consumers[part.WorldId] = consumer.ConnectedSwitch.GetComponent<GlobalIDComponent>().WorldId;
                }
            }
        }

        /// <summary>
        /// Connects the saved parts that are still free to the unit, with their fuel, consumers and
        /// switch states.
        /// </summary>
        public void RestoreParts(ElectricalControlUnitInteractive ecu, ElectricalControlUnitSaveModel model)
        {
            Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
            foreach (GlobalIDComponent part in FindObjectsOfType<GlobalIDComponent>())
            {
                parts[part.WorldId] = part.gameObject;
            }
            foreach (string generator in model.Generators)
            {
                Connect(ecu, parts[generator].GetComponent<ElectricGeneratorInteractive>());
            }
            foreach (KeyValuePair<string, int> tank in model.FuelTanks)
            {
                FuelTankInteractive fuelTank = parts[tank.Key].GetComponent<FuelTankInteractive>();
                if (fuelTank.ParentEcu == null)
                {
                    fuelTank.CurrentFuelCellsAmount = tank.Value;
                    Connect(ecu, fuelTank);
                }
            }
            foreach (string line in model.Lines.Keys)
            {
                ElectricSwitchComponent lineSwitch = parts[line].GetComponent<ElectricSwitchComponent>();
                RegisterSwitch(lineSwitch);
                Connect(ecu, lineSwitch);
            }
            foreach (KeyValuePair<string, string> consumer in model.Consumers)
            {
                parts[consumer.Key].GetComponent<ElectricConsumerComponent>().ConnectTo(parts[consumer.Value].GetComponent<ElectricSwitchComponent>());
            }
            foreach (KeyValuePair<string, bool> line in model.Lines)
            {
                ElectricSwitchComponent lineSwitch = parts[line.Key].GetComponent<ElectricSwitchComponent>();
                if (lineSwitch.ParentEcu == ecu)
                {
                    lineSwitch.Switch(line.Value, true);
                }
            }
        }

        private static void Connect(ElectricalControlUnitInteractive ecu, ElectricSwitchComponent line)
        {
            if (line.ParentEcu == null)
            {
                ecu.AddSwitch(line);
            }
        }

        private static void Connect(ElectricalControlUnitInteractive ecu, ElectricGeneratorInteractive generator)
        {
            if (generator.ParentEcu == null)
            {
                generator.ParentEcu = ecu;
                ecu.AddGenerator(generator);
            }
        }

        private static void Connect(ElectricalControlUnitInteractive ecu, FuelTankInteractive tank)
        {
            if (tank.ParentEcu == null)
            {
                tank.ParentEcu = ecu;
                ecu.AddFuelTank(tank);
            }
        }
    }
}
