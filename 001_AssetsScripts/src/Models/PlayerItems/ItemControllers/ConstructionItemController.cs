namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Building parts; the construction buttons are shown while one is held.
    /// </summary>
    public class ConstructionItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }
    }
}
