/*
 * Controller for empty hands; enabling it switches the HUD to the simple mode rather than the
 * weapon one.
 */
namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Empty hands.
    /// </summary>
    public class EmptyItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }
    }
}
