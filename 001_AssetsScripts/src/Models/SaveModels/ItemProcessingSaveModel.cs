namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// A station's processing state; items are kept by their first name.
    /// </summary>
    public class ItemProcessingSaveModel
    {
        public string ItemFuel;
        public string ItemProcessing;
        public float FullFuelBurnTime;
        public float CurrentFuelBurnTime;
        public float FullResourceConversionTime;
        public float CurrentResourceConversionTime;
        public bool OnProgress;
    }
}
