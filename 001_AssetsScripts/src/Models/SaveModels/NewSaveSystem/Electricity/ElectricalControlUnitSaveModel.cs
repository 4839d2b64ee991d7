namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    public class ElectricalControlUnitSaveModel : BaseSceneSaveModel
    {
        public string Id;
        public int State;
        public float CurrentPowerConsumption;
    }
}
