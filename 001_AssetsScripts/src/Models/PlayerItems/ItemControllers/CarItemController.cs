namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Set while the player drives; the hands are hidden and hold nothing.
    /// </summary>
    public class CarItemController : BaseItemController
    {
    }
}
