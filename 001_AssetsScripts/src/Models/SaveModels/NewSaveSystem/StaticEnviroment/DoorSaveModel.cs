/*
 * Saved state of a door: whether it is open, and its password.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment
{
    public class DoorSaveModel : BaseSceneSaveModel
    {
        public bool IsOpen;
        public string Password;
    }
}
