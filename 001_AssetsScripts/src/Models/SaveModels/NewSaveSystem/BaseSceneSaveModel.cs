namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// Saved state of one scene object, found again by its WorldId.
    /// </summary>
    public class BaseSceneSaveModel
    {
        public string WorldId;
    }
}
