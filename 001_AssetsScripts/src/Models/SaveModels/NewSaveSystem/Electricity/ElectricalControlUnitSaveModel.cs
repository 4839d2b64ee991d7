using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    /// <summary>
    /// The unit and its parts by the WorldIds of their objects: fuel tanks with their fuel cells,
    /// lines with their switch state, consumers with the WorldId of their line.
    /// </summary>
    public class ElectricalControlUnitSaveModel : BaseSceneSaveModel
    {
        public string Id;
        public int State;
        public float CurrentPowerConsumption;
        public List<string> Generators;
        public Dictionary<string, int> FuelTanks;
        public Dictionary<string, bool> Lines;
        public Dictionary<string, string> Consumers;
    }
}
