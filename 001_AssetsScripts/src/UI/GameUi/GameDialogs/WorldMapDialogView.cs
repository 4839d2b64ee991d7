/*
 * World map for moving between three islands. On initialize, the player marker moves onto the
 * island matching LevelManager.SelectedScene and the island labels are localized. An island click
 * always saves first. Clicking a different island then shows the loader and calls TravelToScene.
 * When CanTravel is false, a warning dialog with preformatted text is shown instead.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class WorldMapDialogView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;
        public GameObject PlayerPositionMarker;
        public GameObject MainIsland;
        public UILabel MainIslandLabel;
        public GameObject HarborIsland;
        public UILabel HarborIslandLabel;
        public GameObject LootIsland;
        public UILabel LootIslandLabel;

        private Dictionary<ItemBase, int> _travelPrice;
        private Dictionary<ItemBase, int> _travelPriceAlt;

        #endregion

        #region WorldMapDialogView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(MainIsland).onClick += OnIslandClicked;
            UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
            UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            RefreshPosition();

            MainIslandLabel.text = Localization.Get("isl-MainIsland");
            HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
            LootIslandLabel.text = Localization.Get("isl-LootIsland");

            RefreshPosition();
        }

        /// <summary>
        /// Moves the marker to the local position of the island named by the current scene. An
        /// unknown scene name leaves the marker where it was.
        /// </summary>
        private void RefreshPosition()
        {
            switch (GameManager.LevelManager.SelectedScene)
            {
                case "MainIsland":
                    PlayerPositionMarker.transform.localPosition = MainIsland.transform.localPosition;
                    break;
                case "HarborIsland":
                    PlayerPositionMarker.transform.localPosition = HarborIsland.transform.localPosition;
                    break;
                case "LootIsland":
                    PlayerPositionMarker.transform.localPosition = LootIsland.transform.localPosition;
                    break;
                default:
                    break;
            }
        }

        private void OnIslandClicked(GameObject go)
        {
            // The save runs before CanTravel is checked, so it happens even when no travel
            // follows.
            GameManager.DataManager.SaveLoadManager.SaveGame(false);

            if (CanTravel())
            {
                string islandID = GetCurrentScene();

                // Clicking the island already loaded matches no branch and keeps the map open.
                if (go == MainIsland && islandID != "MainIsland")
                {
                    LoadIsland("MainIsland");
                    AnimatedClose();
                }
                else if (go == HarborIsland && islandID != "HarborIsland")
                {
                    LoadIsland("HarborIsland");
                    AnimatedClose();
                }
                else if (go == LootIsland && islandID != "LootIsland")
                {
                    LoadIsland("LootIsland");
                    AnimatedClose();
                }
            }
            else
            {
                var msg = string.Format(Localization.Get("ui-you_need_to_have_to_travel"), 2, 2, 2);

                // The text is passed already localized under "localizedText", while the title is
                // still a key.
                var param = new Dictionary<string, object> {{"localizedText", msg}, {"title", "ui-warning"}};
                
                GameManager.DisplayManager.ShowDialogView("WarningDialog", param);
                AnimatedClose();
            }
        }

        private string GetCurrentScene()
        {
            return GameManager.LevelManager.SelectedScene;
        }

        /// <summary>
        /// Shows the loader screen with the user name before starting the scene change.
        /// </summary>
        private void LoadIsland(string islandName)
        {
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);

            GameManager.DataManager.SaveLoadManager.TravelToScene(islandName);
        }

        public bool CanTravel()
        {
            return true;
        }

        private void PayTravelPrice(Dictionary<ItemBase, int> price)
        {
        }

        private void OnCloseClicked(GameObject go)
        {
            AnimatedClose();
        }

        #endregion
    }
}
