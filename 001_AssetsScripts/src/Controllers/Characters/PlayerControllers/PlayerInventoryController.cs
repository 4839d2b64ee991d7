using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// Holds the player's inventory: the bag and the quick slots.
    /// </summary>
    public class PlayerInventoryController
    {
        public PlayerInventoryController(GameManager gameManager)
        {
            PlayerInventory = new PlayerInventory();
        }

        public PlayerInventory PlayerInventory { get; private set; }
    }
}
