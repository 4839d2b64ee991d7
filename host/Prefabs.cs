using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Models.ResourceProducerModels;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.Electricity;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.ShopUi;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// Blank placeholders of the prefabs loaded by name: the components the code binds on the root
    /// and on named children; the engine fills the other object fields with blank children.
    /// </summary>
    public static class Prefabs
    {
        public static void Register()
        {
            Engine.RegisterPrefab("MainMenuScreen", root => root.AddComponent<UiMainMenuScreenView>());
            Engine.RegisterPrefab("ConfirmDialogView", root => Dialog<UiConfirmDialogView>(root));
            Engine.RegisterPrefab("WarningDialog", root => Dialog<UiWarningDialogView>(root));
            Engine.RegisterPrefab("RatingsPanel", root => Dialog<UiRatingsPanel>(root));
            Engine.RegisterPrefab("MainMenuOptionsDialog", root => Dialog<UiMainMenuOptionsDialogView>(root));
            Engine.RegisterPrefab("SettingsScrollBar", root => root.AddComponent<UiMenuSlider>());
            Engine.RegisterPrefab("DailyBonusPanel", DailyBonusPanel);
            Engine.RegisterPrefab("IngameShopPanel", ShopPanel);
            Engine.RegisterPrefab("ShopInappSlot", root => root.AddComponent<ShopIapSlotController>());
            Engine.RegisterPrefab("Player", Player);
            Engine.RegisterPrefab("TreeBaseResSpawner", root => root.AddComponent<ResourceProducer>());
            Engine.RegisterPrefab("StoneRock", root => root.AddComponent<ResourceProducer>().ProducerType = ResourceProducerType.Stone);
            Engine.RegisterPrefab("GameScreen", GameScreen);
            Engine.RegisterPrefab(UiGameScreenView.OptionsDialog, root => Dialog<UiIngameOptionsView>(root));
            Engine.RegisterPrefab("ECUDialogView", root => Dialog<ElectricalControlUnitDialogView>(root));
            Engine.RegisterPrefab("ElectricSwitchDialogView", root => Dialog<ElectricSwitchDialogView>(root));
            Engine.RegisterPrefab("ElectricConsumerDialogView", root => Dialog<ElectricConsumerDialogView>(root));
            Engine.RegisterPrefab("RgbLampConsumerDialogView", root => Dialog<RgbLampDialogView>(root));
            Engine.RegisterPrefab("ShopSlot", root =>
            {
                root.AddComponent<ShopSlotController>();
                root.AddComponent<UIDragScrollView>();
            });
        }

        /// <summary>
        /// The dialog view on the root; its Root child carries the widget the show animation waits for.
        /// </summary>
        private static T Dialog<T>(GameObject root) where T : UiBaseView
        {
            var view = root.AddComponent<T>();
            view.Root = Add<UIWidget>(root, "Root").gameObject;
            return view;
        }

        private static void DailyBonusPanel(GameObject root)
        {
            var panel = Dialog<UiDailyBonusPanel>(root);
            panel.BonusPanels = new DailyBonusController[7];
            for (int i = 0; i < panel.BonusPanels.Length; i++)
            {
                panel.BonusPanels[i] = Add<DailyBonusController>(panel.Root, "Day" + (i + 1));
            }
        }

        /// <summary>
        /// The camera, with the head, sits below the movement controller's pivot.
        /// </summary>
        private static void Player(GameObject root)
        {
            root.AddComponent<CharacterController>();
            var player = root.AddComponent<PlayerViewController>();
            var movement = root.AddComponent<PlayerMovementController>();
            root.AddComponent<PlayerEquipmentController>();
            movement.CameraPivot = Child(root, "CameraPivot").transform;
            var camera = Add<Camera>(movement.CameraPivot.gameObject, "Camera");
            camera.gameObject.AddComponent<PlayerHeadObject>().Player = player;
        }

        /// <summary>
        /// The HUD: the panels and widgets are filled in blank; the buttons whose controllers the
        /// code reads carry them.
        /// </summary>
        private static void GameScreen(GameObject root)
        {
            var screen = root.AddComponent<UiGameScreenView>();
            screen.ConstructionButtons = Add<UiConstructionButtonsView>(root, "ConstructionButtons");
            screen.ConstructionButtons.GridButton = Button(screen.ConstructionButtons, "GridButton");
            screen.ModeButtons = Add<UiModeButtonsView>(root, "ModeButtons");
            screen.ModeButtons.AutoAimButton = Button(screen.ModeButtons, "AutoAimButton");
            screen.CarControl = Add<UiCarControlWidget>(root, "CarControl");
            screen.CarControl.CarLightsButton = Button(screen.CarControl, "CarLightsButton");
            screen.PlayerPanel = Add<UiPlayerPanelView>(root, "PlayerPanel");
            screen.PlayerPanel.ElectricOvenPanel = Add<ElectricOvenPanel>(screen.PlayerPanel.gameObject, "ElectricOvenPanel");
            screen.PlayerPanel.ElectricOvenPanel.ProgressSprite = Add<UISprite>(screen.PlayerPanel.ElectricOvenPanel.gameObject, "ProgressSprite");
        }

        private static GameObject Button(Component parent, string name)
        {
            return Add<ButtonController>(parent.gameObject, name).gameObject;
        }

        /// <summary>
        /// The slide screen template is an inactive child; category buttons carry ButtonControllers.
        /// </summary>
        private static void ShopPanel(GameObject root)
        {
            var shop = Dialog<UiNewShopView>(root);
            shop.SlideScreensPrefab = Add<UiSlideScreenView>(root, "SlideScreen").gameObject;
            shop.SlideScreensPrefab.SetActive(false);
            shop.MoneyCategoryButton = Add<ButtonController>(root, "MoneyCategoryButton").gameObject;
            shop.MainCategoryButton = Add<ButtonController>(root, "MainCategoryButton").gameObject;
            shop.BlueprintsCategoryButton = Add<ButtonController>(root, "BlueprintsCategoryButton").gameObject;
            shop.ConstructionCategoryButton = Add<ButtonController>(root, "ConstructionCategoryButton").gameObject;
            shop.ElectricalCategoryButton = Add<ButtonController>(root, "ElectricalCategoryButton").gameObject;
            shop.HouseDecorCategoryButton = Add<ButtonController>(root, "HouseDecorCategoryButton").gameObject;
        }
    }
}
