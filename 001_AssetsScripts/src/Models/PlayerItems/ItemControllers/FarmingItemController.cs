using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Places the held garden bed at the carry point in front of the player, facing the way the
    /// player faces; one item is used up per bed.
    /// </summary>
    public class FarmingItemController : BaseItemController
    {
        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            ItemFarming item = SelectedItem.Item as ItemFarming;
            FarmingManager farmingManager = GameManager.LevelManager.FarmingManager;
            Vector3 position = Player.WorldInteractionController.CarryObjectPoint.transform.position;
            Vector3 rotation = new Vector3(0.0f, Player.transform.eulerAngles.y, 0.0f);
            GardenBedController gardenBed = farmingManager.PlaceGardenBed(position, rotation, item.Names[0]);
            farmingManager.ItemPlaced(item, gardenBed.gameObject);
            ReduceItemAmount(1);
        }
    }
}
