/*
 * Gives each prefab name that the game loads a builder that runs on a new root GameObject. The
 * builder attaches the components the game's code reads and the named children it binds. Dialog,
 * Station, Producer and Button hold the shapes many prefabs share: a UiBaseView with a Root child,
 * a box collider with a rigidbody, a resource producer with its hit box, and a ButtonController
 * child. Builders that hang children under a dialog's Root rely on Dialog having created it first.
 * A few names come from constants on the game's classes rather than from literals.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Explosive;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Controllers.Map;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Models.PlayerItems.HandsControllers;
using Assets.Scripts.Models.ResourceProducerModels;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.Farming;
using Assets.Scripts.UI.GameUi.Electricity;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.GameUi.Recipes;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor;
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
        /// <summary>
        /// The pages of the help browser, blank placeholders named after their keys.
        /// </summary>
        private static readonly string[] HelpPages =
        {
            "resource_mining-stone", "resource_mining-wood", "resource_mining-meat", "resource_mining-cloth", "resource_mining-ore",
            "resource_mining-water", "hunt-common", "hunt-paw_button", "resource_conversion-campfire", "resource_conversion-furnace",
            "resource_conversion-well", "building-foundation", "building-walls", "building-floor", "building-destroy_elements",
            "interaction-common", "interaction-interior", "car-common", "car-gasoline", "car-parts", "weapons-knife", "weapons-ax",
            "weapons-crowbar", "weapons-bow", "weapons-pistol", "weapons-rifle"
        };

        /// <summary>
        /// Runs the registrations in order, one RegisterPrefab call per name. Loops register whole
        /// families (help pages, in-hand items, guns, placement templates, clouds) with one builder
        /// each, so a name added to such an array gets that family's builder.
        /// </summary>
        public static void Register()
        {
            // The help dialog's ButtonPrefab is the GameObject of a HelpButton child carrying a
            // ButtonController, made by Button.
            Engine.RegisterPrefab("GameHelpDialogView", root => Dialog<UiGameHelpView>(root).ButtonPrefab = Button(root.transform, "HelpButton"));
            foreach (var page in HelpPages)
            {
                // Each page registers as help_ plus its key, e.g. help_weapons-bow, with a builder
                // that adds nothing.
                Engine.RegisterPrefab("help_" + page, root => { });
            }
            Engine.RegisterPrefab("ErrorsLogPanel", root => Dialog<UiIngameErrorsView>(root));
            // Names taken from constants follow those constants if they change: here
            // OihCarController.ConditionDialog, and later UiGameScreenView.OptionsDialog,
            // DeadDialog and BedInteractive.SleepOnBedDialog.
            Engine.RegisterPrefab(OihCarController.ConditionDialog, root => Dialog<CarConditionDialogView>(root));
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
            // Trees and rocks share the Producer builder and differ only in the
            // ResourceProducerType it sets.
            Engine.RegisterPrefab("TreeBaseResSpawner", root => Producer(root, ResourceProducerType.Tree));
            Engine.RegisterPrefab("StoneRock", root => Producer(root, ResourceProducerType.Stone));
            Engine.RegisterPrefab("GameScreen", GameScreen);
            Engine.RegisterPrefab(UiGameScreenView.OptionsDialog, root => Dialog<UiIngameOptionsView>(root));
            Engine.RegisterPrefab("RecipesListDialogView", root => Dialog<UiRecipesListView>(root));
            Engine.RegisterPrefab("RecipeItem", root =>
            {
                root.AddComponent<RecipeItemController>();
                // UIDragScrollView sits beside the item controller, so a drag that starts on an
                // item scrolls the list holding it.
                root.AddComponent<UIDragScrollView>();
            });
            Engine.RegisterPrefab("NoteDialogView", root => Dialog<UiNoteDialogView>(root));
            // These in-hand items get no component here; only the guns below get a GunController.
            foreach (var inHand in new[] { "Knife", "Hammer", "Axe", "Spear", "Torch", "Bow", "FishingRod" })
            {
                Engine.RegisterPrefab(inHand, root => { });
            }
            foreach (var gun in new[] { "Pistol", "Rifle", "RocketLauncher" })
            {
                Engine.RegisterPrefab(gun, root => root.AddComponent<GunController>());
            }
            Engine.RegisterPrefab("Rocket", Rocket);
            // The seven templates carry only a GroundPlacementRuntimePlaceSelector; the stations
            // they match are registered separately below with their own builders.
            foreach (var template in new[] { "WoodenBoxTemplate", "BedTemplate", "FireplaceTemplate", "FurnaceTemplate", "OvenTemplate", "RepairBenchTemplate", "GardenBedTemplate" })
            {
                Engine.RegisterPrefab(template, root => root.AddComponent<GroundPlacementRuntimePlaceSelector>());
            }
            // Bed keeps whatever StrengthPoints its class starts with, while the four stations
            // after it are set to 100 on the component that Station returns.
            Engine.RegisterPrefab("Bed", root => Station<BedInteractive>(root));
            Engine.RegisterPrefab("Fireplace", root => Station<FireplaceInteractive>(root).StrengthPoints = 100f);
            Engine.RegisterPrefab("Furnace", root => Station<FurnaceInteractive>(root).StrengthPoints = 100f);
            Engine.RegisterPrefab("Oven", root => Station<OvenInteractive>(root).StrengthPoints = 100f);
            Engine.RegisterPrefab("RepairBench", root => Station<RepairbenchController>(root).StrengthPoints = 100f);
            Engine.RegisterPrefab("WoodenBox", WoodenBox);
            Engine.RegisterPrefab("WorldMapPanel", root => Dialog<WorldMapDialogView>(root));
            Engine.RegisterPrefab("IngameLoadSaveView", root => Dialog<UiIngameLoadSaveView>(root));
            Engine.RegisterPrefab("GardenBed", GardenBed);
            Engine.RegisterPrefab("potato", root => { });
            Engine.RegisterPrefab("LootRocket", LootRocket);
            Engine.RegisterPrefab("DoorWithCodeDialogView", DoorWithCodeDialog);
            // Registers TopDownCloud1 to TopDownCloud4, each with the same MapCloudController
            // builder; the loop's i only builds the name.
            for (int i = 1; i <= 4; i++)
            {
                Engine.RegisterPrefab("TopDownCloud" + i, root => root.AddComponent<MapCloudController>());
            }
            Engine.RegisterPrefab(UiGameScreenView.DeadDialog, root => Dialog<UiDeadView>(root));
            Engine.RegisterPrefab("FellAsleepDialog", root => Dialog<UiSleepView>(root));
            Engine.RegisterPrefab(BedInteractive.SleepOnBedDialog, root => Dialog<UiSleepOnBedView>(root));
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
            // Root is a child named Root carrying a UIWidget. DailyBonusPanel and
            // DoorWithCodeDialog add their children under view.Root, so it has to be set before
            // they build.
            view.Root = Add<UIWidget>(root, "Root").gameObject;
            return view;
        }

        /// <summary>
        /// Builds the bonus dialog with seven DailyBonusController children under its Root, named
        /// Day1 to Day7 and stored at indexes 0 to 6, so BonusPanels[i] is day i + 1.
        /// </summary>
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
        /// The camera, with the head, sits below the movement controller's pivot; the rod's hands
        /// hold its tip ahead of the camera.
        /// </summary>
        private static void Player(GameObject root)
        {
            root.AddComponent<CharacterController>();
            var player = root.AddComponent<PlayerViewController>();
            var movement = root.AddComponent<PlayerMovementController>();
            root.AddComponent<PlayerEquipmentController>();
            // The chain runs root, CameraPivot, Camera, RodHands, so turning the pivot carries the
            // camera and the rod with it; the head object on the camera points back at the root's
            // PlayerViewController.
            movement.CameraPivot = Child(root, "CameraPivot").transform;
            var camera = Add<Camera>(movement.CameraPivot.gameObject, "Camera");
            camera.gameObject.AddComponent<PlayerHeadObject>().Player = player;
            var rodHands = Add<BaseHandsController>(camera.gameObject, "RodHands");
            // In the camera's local space this is 0.5 up and 2 forward, along local z.
            rodHands.transform.localPosition = new Vector3(0f, 0.5f, 2f);
            // The equipment controller added above is fetched again here because its AddComponent
            // result was not kept.
            root.GetComponent<PlayerEquipmentController>().RodHands = rodHands;
        }

        /// <summary>
        /// A tree's or rock's producer with the box that tools hit, two units high about its pivot.
        /// </summary>
        private static void Producer(GameObject root, ResourceProducerType type)
        {
            root.AddComponent<ResourceProducer>().ProducerType = type;
            // The centre stays at the default zero, so the box spans y from -1 to 1 and reaches
            // 0.5 to each side.
            root.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        }

        /// <summary>
        /// The rocket's box meets what it flies into; the smoke, body and blast are blank children.
        /// </summary>
        private static void Rocket(GameObject root)
        {
            root.AddComponent<RocketController>();
            root.AddComponent<ExplosiveObject>();
            // The box has a 0.3 by 0.3 cross-section and is one unit long along local z, centred
            // on the pivot.
            root.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1f);
        }

        /// <summary>
        /// A station (or prop) with the box the player aims at and the body carrying toggles.
        /// </summary>
        public static T Station<T>(GameObject root) where T : Component
        {
            // Both default components are added before T, so T joins a root that already has its
            // collider and rigidbody. The returned T lets callers set fields such as
            // StrengthPoints.
            root.AddComponent<BoxCollider>();
            root.AddComponent<Rigidbody>();
            return root.AddComponent<T>();
        }

        /// <summary>
        /// A box standing on its pivot, as high as the player's eyes.
        /// </summary>
        private static void WoodenBox(GameObject root)
        {
            root.AddComponent<SimpleMoveableHitable>().StrengthPoints = 100f;
            var box = root.AddComponent<BoxCollider>();
            // A centre of 0.75 with a height of 1.5 puts the bottom at 0.75 - 0.75 = 0, on the
            // pivot, and the top at 1.5.
            box.center = new Vector3(0f, 0.75f, 0f);
            box.size = new Vector3(1f, 1.5f, 1f);
        }

        /// <summary>
        /// The HUD: the panels and widgets are filled in blank; the buttons whose controllers the
        /// code reads carry them.
        /// </summary>
        private static void GameScreen(GameObject root)
        {
            var screen = root.AddComponent<UiGameScreenView>();
            screen.ConstructionButtons = Add<UiConstructionButtonsView>(root, "ConstructionButtons");
            // Each panel's button is a ButtonController child of that panel, not of the screen
            // root, e.g. GridButton under ConstructionButtons.
            screen.ConstructionButtons.GridButton = Button(screen.ConstructionButtons, "GridButton");
            screen.ModeButtons = Add<UiModeButtonsView>(root, "ModeButtons");
            screen.ModeButtons.AutoAimButton = Button(screen.ModeButtons, "AutoAimButton");
            screen.CarControl = Add<UiCarControlWidget>(root, "CarControl");
            screen.CarControl.CarLightsButton = Button(screen.CarControl, "CarLightsButton");
            screen.Joystick = Add<UiJoystickController>(root, "Joystick");
            // The joystick is the only HUD part left inactive after building.
            screen.Joystick.gameObject.SetActive(false);
        }

        /// <summary>
        /// The bed, with a box the player's ray meets, two places for the plants and its strength.
        /// </summary>
        private static void GardenBed(GameObject root)
        {
            root.AddComponent<BoxCollider>();
            var bed = root.AddComponent<GardenBedController>();
            // PlantPlaces holds exactly two plain children, Place1 at index 0 and Place2 at index
            // 1.
            bed.PlantPlaces = new List<GameObject> { Child(root, "Place1"), Child(root, "Place2") };
            bed.StrengthPoints = 100f;
        }

        /// <summary>
        /// The rocket carries a loot point with its box, as the island's loot points are built.
        /// </summary>
        private static void LootRocket(GameObject root)
        {
            root.AddComponent<LootRocketController>();
            root.AddComponent<LootPoint>();
            // The inventory box is its own child, Box, and the collider goes on that child rather
            // than on the rocket root.
            var box = Add<LootInventoryBox>(root, "Box");
            box.gameObject.AddComponent<BoxCollider>();
            // The two lists are filled in matching order: pistol_ammo with 20 and canned_food_fish
            // with 3.
            box.RewardItemNames = new List<string> { "pistol_ammo", "canned_food_fish" };
            box.RewardItemAmounts = new List<int> { 20, 3 };
        }

        /// <summary>
        /// The code dialog with its keypad keys, 0 to 9, and the delete key; each key's click
        /// reaches the method its button carries in the prefab.
        /// </summary>
        private static void DoorWithCodeDialog(GameObject root)
        {
            var dialog = Dialog<DoorWithCodeDialogView>(root);
            for (int i = 0; i < 10; i++)
            {
                var key = Add<KeypadButton>(dialog.Root, "Key" + i);
                key.View = dialog;
                // The key's symbol is its digit as a character, e.g. i = 7 gives '0' + 7 = '7'.
                key.Symbol = (char)('0' + i);
                // The handler finds the KeypadButton on the clicked object and calls its
                // OnButtonPressed, so the same lambda works for every key.
                UIEventListener.Get(key.gameObject).onClick += go => go.GetComponent<KeypadButton>().OnButtonPressed();
            }
            // DeleteKey is a child of the root with no KeypadButton. Its handler climbs one level
            // to the root, where the DoorWithCodeDialogView sits, to delete the last symbol.
            UIEventListener.Get(Child(root, "DeleteKey")).onClick += go => go.transform.parent.GetComponent<DoorWithCodeDialogView>().DeleteLastSymbol();
        }

        private static GameObject Button(Component parent, string name)
        {
            // Returns the child GameObject rather than the ButtonController, because the button
            // fields it fills are typed GameObject.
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
            // The six category buttons use Add directly, which gives the same ButtonController
            // child that Button makes.
            shop.MoneyCategoryButton = Add<ButtonController>(root, "MoneyCategoryButton").gameObject;
            shop.MainCategoryButton = Add<ButtonController>(root, "MainCategoryButton").gameObject;
            shop.BlueprintsCategoryButton = Add<ButtonController>(root, "BlueprintsCategoryButton").gameObject;
            shop.ConstructionCategoryButton = Add<ButtonController>(root, "ConstructionCategoryButton").gameObject;
            shop.ElectricalCategoryButton = Add<ButtonController>(root, "ElectricalCategoryButton").gameObject;
            shop.HouseDecorCategoryButton = Add<ButtonController>(root, "HouseDecorCategoryButton").gameObject;
        }
    }
}
