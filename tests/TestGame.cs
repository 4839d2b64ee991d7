using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.ShopUi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// Starts each test on a fresh engine with its own data folder, the way the host starts. The
    /// statics that a new process would start empty are emptied too.
    /// </summary>
    public static class TestGame
    {
        public const float Frame = 1f / 30f;

        /// <summary>
        /// With keepData the data folder stays, as when the program starts again.
        /// </summary>
        public static void ResetEngine(bool keepData = false)
        {
            if (!keepData)
            {
                Engine.DataPath = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            }
            Engine.Reset();
            OihInAppController.m_StoreController = null;
            ServerTimeManager.CurrentServerTime = null;
            UIRoot.list.Clear();
            Advertisement.StandInResult = ShowResult.Finished;
            Advertisement.StandInReady = true;
        }

        /// <summary>
        /// The host's start: its scenes and prefabs, scene 0 loaded by the first frame. A restart
        /// passes the data folder of the run before.
        /// </summary>
        public static GameManager Start(bool keepData = false)
        {
            ResetEngine(keepData);
            Host.Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.Tick(Frame);
            return UnityEngine.Object.FindObjectOfType<GameManager>();
        }

        /// <summary>
        /// Starts the game and runs frames until the main menu is shown.
        /// </summary>
        public static UiMainMenuScreenView StartToMainMenu(out GameManager game, bool keepData = false)
        {
            game = Start(keepData);
            return Until(() => UnityEngine.Object.FindObjectOfType<UiMainMenuScreenView>());
        }

        /// <summary>
        /// Starts the game and a new game from the main menu, as StartNewGame(game, menu) does.
        /// </summary>
        public static GameManager StartNewGame()
        {
            GameManager game;
            var menu = StartToMainMenu(out game);
            StartNewGame(game, menu);
            return game;
        }

        /// <summary>
        /// New Game, Yes, then the skip button of each intro part as soon as it shows, until the
        /// player stands on MainIsland.
        /// </summary>
        public static void StartNewGame(GameManager game, UiMainMenuScreenView menu)
        {
            Click(menu.MenuButtonsPanel.NewGameButton);
            Click(UnityEngine.Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
            var skip = Until(() => UnityEngine.Object.FindObjectOfType<SkipWidget>()).SkipButton;
            for (int i = 0; i < 4; i++)
            {
                Click(Until(() => skip.activeSelf ? skip : null));
            }
            Until(() => game.LevelManager.Player);
        }

        /// <summary>
        /// Ticks frames until the probe gives a live object (at most 10 s of game time).
        /// </summary>
        public static T Until<T>(Func<T> probe) where T : UnityEngine.Object
        {
            for (int i = 0; i < 300; i++)
            {
                T found = probe();
                if (found != null)
                {
                    return found;
                }
                Engine.Tick(Frame);
            }
            throw new TimeoutException("Not found: " + typeof(T).Name);
        }

        /// <summary>
        /// Puts the player 2 m before the object, facing it along +z as the player starts.
        /// </summary>
        public static PlayerViewController StandBefore(GameManager game, Component target)
        {
            var player = game.LevelManager.Player;
            player.CachedTransform.position = target.transform.position - new Vector3(0f, 0f, 2f);
            player.PlayerMovementController.ResetPrevPosition();
            return player;
        }

        /// <summary>
        /// Holds the key down for the span of game time, then lets it go for a frame.
        /// </summary>
        public static void Hold(KeyCode key, float seconds = Frame)
        {
            Input.SetKey(key, true);
            Engine.Run(seconds);
            Input.SetKey(key, false);
            Engine.Tick(Frame);
        }

        /// <summary>
        /// A drag on the right half of the screen turns the view; on the left it is the stick.
        /// </summary>
        public static void Drag(float x, float dx, float dy, float seconds = 0.5f)
        {
            Input.mousePosition = new Vector3(x, 500f, 0f);
            Input.SetKey(KeyCode.Mouse0, true);
            Engine.Tick(Frame);
            Input.mousePosition += new Vector3(dx, dy, 0f);
            Hold(KeyCode.Mouse0, seconds);
        }

        public static void Press(KeyCode key, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Hold(key);
            }
        }

        /// <summary>
        /// Buys the coins, then each item with coins in the shop that the money HUD opens.
        /// </summary>
        public static void Buy(GameManager game, params string[] items)
        {
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            Click(screen.MoneyAmount.OpenShopButton);
            var shop = UnityEngine.Object.FindObjectOfType<UiNewShopView>();
            StandInStore.Pay("coins_large");
            Click(Offer("coins_large").BuyButton.gameObject);
            foreach (var item in items)
            {
                foreach (var category in new[] { shop.MainCategoryButton, shop.ConstructionCategoryButton, shop.HouseDecorCategoryButton, shop.BlueprintsCategoryButton })
                {
                    Click(category);
                    var pages = UnityEngine.Object.FindObjectsOfType<UiSlideScreenView>().Single(v => v.gameObject.activeSelf);
                    while (pages.PrevPageButton.activeSelf)
                    {
                        Click(pages.PrevPageButton);
                    }
                    var slot = UnityEngine.Object.FindObjectsOfType<ShopSlotController>().FirstOrDefault(s => s.SlotItem.Names[0] == item);
                    while (slot == null && pages.NextPageButton.activeSelf)
                    {
                        Click(pages.NextPageButton);
                        slot = UnityEngine.Object.FindObjectsOfType<ShopSlotController>().FirstOrDefault(s => s.SlotItem.Names[0] == item);
                    }
                    if (slot != null)
                    {
                        Click(slot.BuyButton);
                        break;
                    }
                }
            }
            Click(shop.CloseWindowButton);
            Engine.Run(0.5f);
        }

        public static ShopIapSlotController Offer(string id)
        {
            return UnityEngine.Object.FindObjectsOfType<ShopIapSlotController>().Single(s => s.NameLabel.text == "shop-" + id);
        }

        /// <summary>
        /// Clicks the slot of the panel that shows the item, and lets the panels redraw.
        /// </summary>
        public static void Move(UiInventorySlotsPanel slots, string item)
        {
            Click(Slots(slots).First(l => l.text.StartsWith(ItemBasePool.GetItem(item).LocalizedName + " x")).gameObject);
            Engine.Tick(Frame);
        }

        private static IEnumerable<UILabel> Slots(UiInventorySlotsPanel slots)
        {
            var grid = slots.SlotsGrid.transform;
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<UILabel>()).Where(l => l.gameObject.activeSelf);
        }

        /// <summary>
        /// The filled slots of the panel, a line each.
        /// </summary>
        public static string Text(UiInventorySlotsPanel slots)
        {
            return string.Join("\n", Slots(slots).Select(l => l.text).Where(t => t.Length > 0));
        }

        /// <summary>
        /// Opens the player panel with the HUD's inventory button and moves each item's stack from
        /// the bag into the quick slots.
        /// </summary>
        public static void ToQuickSlots(GameManager game, params string[] items)
        {
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            Click(screen.ModeButtons.InventoryButton);
            foreach (var item in items)
            {
                Move(screen.PlayerPanel.BagInventorySlotsPanel, item);
            }
            Click(screen.PlayerPanel.CloseButton);
        }

        /// <summary>
        /// Takes the island loot point's box: wood x5, stone x3, iron ore x2 and a note.
        /// </summary>
        public static void Loot(GameManager game)
        {
            StandBefore(game, UnityEngine.Object.FindObjectOfType<LootInventoryBox>());
            Press(KeyCode.E);
        }

        /// <summary>
        /// Buys a rod, takes it from the third quick slot, steps left over the pond, casts and
        /// pulls on the bite.
        /// </summary>
        public static void Fish(GameManager game)
        {
            Buy(game, "fishing_rod");
            ToQuickSlots(game, "fishing_rod");
            Click(((UiGameScreenView)game.DisplayManager.CurrentScreen).QuickSlotsPanel.SlotsGrid.transform.GetChild(2).gameObject);
            var rodHands = game.LevelManager.Player.PlayerEquipmentController.RodHands.HandsAnimation;
            var fishes = game.LevelManager.FishSpawnController;
            int count = fishes.FishSpawnCount;
            Hold(KeyCode.A, 1f);
            Press(KeyCode.E, 3);
            Until(() => rodHands.IsPlaying("Custom") ? rodHands : null);
            for (int i = 0; i < 60 && fishes.FishSpawnCount == count; i++)
            {
                Press(KeyCode.E);
            }
            Engine.Run(1.1f);
        }

        /// <summary>
        /// The HUD's attack button, one swing at a time.
        /// </summary>
        public static void Attack(UiGameScreenView screen, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Click(screen.ModeButtons.AttackButton);
                Engine.Run(0.7f);
            }
        }

        public static void Click(GameObject button)
        {
            UIEventListener.Get(button).onClick(button);
        }

        /// <summary>
        /// Save and Exit from the pause menu, each confirmed, then Continue from the main menu.
        /// </summary>
        public static void SaveExitAndContinue(GameManager game)
        {
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            foreach (var button in new Func<UiIngameOptionsView, GameObject>[] { view => view.SaveButton, view => view.ExitButton })
            {
                Click(screen.OptionsButton);
                Click(button(UnityEngine.Object.FindObjectOfType<UiIngameOptionsView>()));
                Click(UnityEngine.Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
                Engine.Run(1f);
            }
            Click(Until(() => UnityEngine.Object.FindObjectOfType<UiMainMenuScreenView>()).MenuButtonsPanel.ContinueGameButton);
            Until(() => game.DisplayManager.CurrentScreen as UiGameScreenView);
        }

        /// <summary>
        /// Clicks the keys of the open code dialog.
        /// </summary>
        public static DoorWithCodeDialogView EnterCode(string code)
        {
            var dialog = UnityEngine.Object.FindObjectOfType<DoorWithCodeDialogView>();
            foreach (var symbol in code)
            {
                Click(UnityEngine.Object.FindObjectsOfType<KeypadButton>().First(key => key.View == dialog && key.Symbol == symbol).gameObject);
            }
            return dialog;
        }
    }
}
