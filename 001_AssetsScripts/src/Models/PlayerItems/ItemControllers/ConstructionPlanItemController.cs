namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Building plans; the construction buttons are shown while one is held.
    /// </summary>
    public class ConstructionPlanItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }
    }
}
