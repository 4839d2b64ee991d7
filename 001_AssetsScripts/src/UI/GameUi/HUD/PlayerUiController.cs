using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.BaseBuildings;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// The player's link to the game screen: opens it and sends it the player's messages.
    /// </summary>
    public class PlayerUiController : MonoBehaviour
    {
        public const string GameScreen = "GameScreen";

        public UiGameScreenView GameScreenView { get; private set; }

        public void Init(GameManager gameManager)
        {
            GameScreenView = gameManager.DisplayManager.ShowScreenView(GameScreen) as UiGameScreenView;
        }

        public void ShowLogText(string text)
        {
            GameScreenView.ScreenCenter.InfoLog.ShowText(text);
        }

        public void ShowItemAddedText(ItemHolder itemHolder)
        {
            GameScreenView.ResourceIncome.SetItem(itemHolder);
        }

        public void ShowDamageEffect()
        {
            GameScreenView.ScreenEffects.ShowDamageEffect();
        }

        /// <summary>
        /// Shows how far the building is built, in percent.
        /// </summary>
        public void ShowBaseBuildingInfo(BaseBuilding building)
        {
            GameScreenView.ScreenCenter.CentralInfoLabel.text =
                Localization.Get("ui-building_progress") + ": " + Mathf.RoundToInt(building.GetConstructionProgress() * 100) + "%";
        }
    }
}
