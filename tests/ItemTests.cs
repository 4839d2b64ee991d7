/*
 * Plays whole game scenarios on the running engine for held items. Each test starts a new game
 * through StartWith, which buys the named items and puts them in the quick slots after the knife
 * (slot 0) and the water (slot 1). The test then clicks slots, presses keys and advances engine
 * time. Finally it checks inventory counts, the hand controller, item condition, scene objects and
 * HUD text. The fields StartWith fills are read by every helper, so StartWith must run first in
 * each test.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.DropableItems;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, and these share the engine and find
    /// scene objects globally.
    /// </summary>
    [Collection("Engine")]
    public class ItemTests
    {
        private GameManager _game;
        private PlayerViewController _player;
        private UiGameScreenView _screen;

        /// <summary>
        /// The player inventory holds both the QuickSlots and the BagInventory, which the tests
        /// count separately.
        /// </summary>
        private PlayerInventory Inventory
        {
            get { return _player.InventoryController.PlayerInventory; }
        }

        /// <summary>
        /// A new game; the items given are bought, one each (a repeated item stacks), and moved
        /// from the bag to join the knife and the water in the quick slots.
        /// </summary>
        private void StartWith(params string[] quickItems)
        {
            _game = TestGame.StartNewGame();
            _player = _game.LevelManager.Player;
            _screen = (UiGameScreenView)_game.DisplayManager.CurrentScreen;
            TestGame.Buy(_game, quickItems);
            TestGame.ToQuickSlots(_game, quickItems.Distinct().ToArray());
        }

        /// <summary>
        /// Clicks the grid child at that index, so the child order must follow the quick-slot
        /// order.
        /// </summary>
        private void Select(int slot)
        {
            TestGame.Click(_screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(slot).gameObject);
        }

        /// <summary>
        /// Read after each selection: it stays on the knife after a consumable is used, and becomes
        /// an EmptyItemController for an empty or worn slot.
        /// </summary>
        private BaseItemController Hands
        {
            get { return _player.PlayerEquipmentController.GetCurrentItemController(); }
        }

        [Fact]
        public void QuickSlotsTakeItemsInHandAndConsumablesAreUsedUp()
        {
            StartWith();

            // Slot 0 holds the knife, a melee item whose weapon model is spawned into MeleeHands.
            Select(0);
            Assert.IsType<MeleeItemController>(Hands);
            Assert.Equal("knife", Hands.SelectedItem.Item.Names[0]);
            Assert.NotNull(_player.PlayerEquipmentController.MeleeHands.InstantiatedWeapon);
            // Drinking is immediate: 4 water stay in the slot, one empty bottle goes to the bag,
            // and the knife stays in hand.
            Select(1);
            Assert.Equal(4, Inventory.QuickSlots.GetAmountResourceByName("water_bottle"));
            Assert.Equal(1, Inventory.BagInventory.GetAmountResourceByName("empty_bottle"));
            Assert.Equal("knife", Hands.SelectedItem.Item.Names[0]);
            // With nothing given to StartWith, slot 2 is empty and selecting it empties the hands.
            Select(2);
            Assert.IsType<EmptyItemController>(Hands);
            // The whole run must leave GameErrors empty.
            Assert.Empty(_game.DataManager.GameErrors);
        }

        [Fact]
        public void TheLeftoverIsDroppedWhenTheInventoryIsFull()
        {
            StartWith();
            // 22 spears fill every free bag and quick slot, as the next line checks.
            TestGame.Buy(_game, Enumerable.Repeat("spear", 22).ToArray());
            Assert.Equal(0, Inventory.BagInventory.GetFreeSlotsAmount() + Inventory.QuickSlots.GetFreeSlotsAmount());

            // Drinking keeps the water in its slot, so the empty bottle has no room and is
            // expected in the scene as a GroundPlacedItem instead.
            Select(1);

            Assert.Equal(0, Inventory.GetAmountResourceByName("empty_bottle"));
            Assert.Equal("empty_bottle", Object.FindObjectOfType<GroundPlacedItem>().ItemHolder.Item.Names[0]);
        }

        [Fact]
        public void AStackThatFitsNowhereStaysInTheBagUntilAQuickSlotIsGivenBack()
        {
            // Knife, water, spear, axe and torch fill the quick slots, so the pistol cannot join
            // them and stays in the bag.
            StartWith("spear", "axe", "torch");
            TestGame.Buy(_game, "pistol");
            TestGame.ToQuickSlots(_game, "pistol");
            Assert.Equal(1, Inventory.BagInventory.GetAmountResourceByName("pistol"));

            // With the inventory screen open, the spear goes from the quick slots to the bag. The
            // pistol goes from the bag into the slot the spear freed, index 2, whose label is then
            // checked.
            TestGame.Click(_screen.ModeButtons.InventoryButton);
            TestGame.Move(_screen.PlayerPanel.QuickSlotsPanel, "spear");
            TestGame.Move(_screen.PlayerPanel.BagInventorySlotsPanel, "pistol");
            Assert.Equal(new[] { 1, 0, 1 }, new[] { Inventory.BagInventory.GetAmountResourceByName("spear"), Inventory.BagInventory.GetAmountResourceByName("pistol"), Inventory.QuickSlots.GetAmountResourceByName("pistol") });
            Assert.Equal("item-pistol x1", _screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(2).GetComponent<UILabel>().text);
        }

        [Fact]
        public void ATreeHitGivesWoodWearsTheToolTrainsAndCountsForTheAchievement()
        {
            // The spear goes to slot 2 and the axe to slot 3.
            StartWith("spear", "axe");
            // The scene runs 5.5 s before the tree is looked up; the sum of the tree's Products is
            // the wood it has left.
            Engine.Run(5.5f);
            var tree = Object.FindObjectOfType<ResourceProducer>();
            int wood = tree.Products.Sum(p => p.Value);
            float strength = _player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue;

            // The spear is the wrong tool: the log says so and the tree keeps all its wood.
            Select(2);
            TestGame.Press(KeyCode.E);
            Engine.Run(1f);
            Assert.Equal("wrong_mining_instrument", _screen.ScreenCenter.InfoLog.LogLabel.text);
            Assert.Equal(wood, tree.Products.Sum(p => p.Value));
            // One axe hit moves 2 or more wood, up to all the tree had, from Products to the
            // inventory. It shows the amount as +got, wears the axe from 1 to 0.98 and raises
            // Strength.
            Select(3);
            TestGame.Press(KeyCode.E);
            Engine.Run(0.5f);

            int got = Inventory.GetAmountResourceByName("wood");
            Assert.InRange(got, 2, wood);
            Assert.Equal(wood - got, tree.Products.Sum(p => p.Value));
            Assert.Equal("+" + got, _screen.ResourceIncome.ResChangedAmount.text);
            Assert.Equal(0.98f, Hands.SelectedItem.Condition, 3);
            Assert.True(_player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue > strength);
            // The Lumberjack step count is checked after saving through the in-game options and
            // the confirm dialog, and it must equal the wood got.
            TestGame.Click(_screen.OptionsButton);
            TestGame.Click(Object.FindObjectOfType<UiIngameOptionsView>().SaveButton);
            TestGame.Click(Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
            Assert.Equal(got, _game.DataManager.SocialManager.Platform.AchievementSteps["Lumberjack"]);
        }

        [Fact]
        public void AnEmptiedTreeGivesNoMoreWoodAndTheNextTreeWalkedToGivesItAgain()
        {
            StartWith();
            Engine.Run(5.5f);
            var tree = Object.FindObjectOfType<ResourceProducer>();
            // The total wood is what the inventory already holds plus what the tree still has.
            int wood = Inventory.GetAmountResourceByName("wood") + tree.Products.Sum(p => p.Value);

            Select(0);
            // After five knife attacks the inventory must hold exactly that total: the tree is
            // emptied and gives nothing beyond it.
            TestGame.Attack(_screen, 5);
            Assert.Equal(wood, Inventory.GetAmountResourceByName("wood"));
            // Walking forward 2 s and waiting 1.1 s reaches the next tree, where a single attack
            // adds wood again.
            TestGame.Hold(KeyCode.W, 2f);
            Engine.Run(1.1f);
            TestGame.Attack(_screen, 1);
            Assert.True(Inventory.GetAmountResourceByName("wood") > wood);
        }

        [Fact]
        public void AWornToolLeavesTheHandsAndCannotBeTakenAgain()
        {
            StartWith();
            // The nearly worn axe goes into the first free quick slot, index 2.
            Inventory.QuickSlots.Add(ItemHolderFactory.GetItem("axe", 1, 0.06f));
            Engine.Run(5.5f);

            Select(2);
            TestGame.Press(KeyCode.E);
            Engine.Run(0.5f);

            // One hit takes 0.02, from 0.06 to 0.04, the same wear as the 0.98 in the tree test.
            // The axe stays in its slot but leaves the hands, and selecting it again still gives
            // empty hands.
            Assert.Equal(0.04f, Inventory.QuickSlots.Slots[2].PlacedItem.Condition, 3);
            Assert.IsType<EmptyItemController>(Hands);
            Select(2);
            Assert.IsType<EmptyItemController>(Hands);
        }

        [Fact]
        public void TheTorchBurnsDownWhileHeldAndGoesOut()
        {
            StartWith("torch");
            Select(2);

            // Held for 50 s the torch is at about half condition. After 46 s more it has gone out,
            // emptying the hands, and it cannot be taken again.
            Engine.Run(50f);
            Assert.Equal(0.5f, Hands.SelectedItem.Condition, 1);
            Engine.Run(46f);
            Assert.IsType<EmptyItemController>(Hands);
            Select(2);
            Assert.IsType<EmptyItemController>(Hands);
        }

        [Fact]
        public void GunsReloadFromTheAmmoAndShootOneRoundAShot()
        {
            // The pistol is slot 2 and the rifle slot 3; 10 pistol rounds and 7 rifle rounds go to
            // the inventory.
            StartWith("pistol", "rifle");
            TestGame.Buy(_game, Enumerable.Repeat("pistol_ammo", 10).Concat(Enumerable.Repeat("rifle_ammo", 7)).ToArray());
            Select(2);
            var pistol = (FireWeaponItemHolder)Hands.SelectedItem;

            // Firing with an empty magazine shoots nothing.
            TestGame.Press(KeyCode.E);
            Assert.Equal(0, pistol.AmmoAmount);
            // A reload finished within 1.6 s loads 8 of the 10 rounds. That leaves 2 in the
            // inventory and the HUD shows 8/2.
            TestGame.Press(KeyCode.Q);
            Engine.Run(1.6f);
            Assert.Equal(8, pistol.AmmoAmount);
            Assert.Equal(2, Inventory.GetAmountResourceByName("pistol_ammo"));
            Assert.Equal("HUD_Weapon", _screen.ScreenMode);
            Assert.Equal("8/2", _screen.WeaponHud.AmmoWidget.AmmoLabel.text);
            // Three shots use three rounds, 8 down to 5.
            TestGame.Press(KeyCode.E, 3);
            Assert.Equal(5, pistol.AmmoAmount);
            // The second reload can add only the 2 rounds left, giving 7, not 8.
            TestGame.Press(KeyCode.Q);
            Engine.Run(1.6f);
            Assert.Equal(7, pistol.AmmoAmount);
            Assert.Equal(0, Inventory.GetAmountResourceByName("pistol_ammo"));

            Select(3);
            var rifle = (FireWeaponItemHolder)Hands.SelectedItem;
            // The rifle reload has not finished at 2.5 s but has by 3.1 s, loading 5 of the 7
            // rounds and leaving 2.
            TestGame.Press(KeyCode.Q);
            Engine.Run(2.5f);
            Assert.Equal(0, rifle.AmmoAmount);
            Engine.Run(0.6f);
            Assert.Equal(5, rifle.AmmoAmount);
            Assert.Equal(2, Inventory.GetAmountResourceByName("rifle_ammo"));
        }

        [Fact]
        public void ARocketFliesExplodesOnImpactBreaksWhatIsNearAndGoesBackToThePool()
        {
            // The box goes to slot 2 and the launcher to slot 3, and three rockets are bought.
            StartWith("wooden_box", "rocket_launcher");
            TestGame.Buy(_game, "rocket", "rocket", "rocket");
            Select(2);
            // Places the box; the player then backs away for 7.5 s before aiming at it.
            TestGame.Press(KeyCode.E);
            var box = GameObject.Find("WoodenBox(Clone)").GetComponent<SimpleMoveableHitable>();
            TestGame.Hold(KeyCode.S, 7.5f);
            Select(3);
            TestGame.Press(KeyCode.Q);
            // The reload moves one rocket into the launcher, leaving 2.
            Engine.Run(1.1f);

            Assert.Equal(2, Inventory.GetAmountResourceByName("rocket"));
            TestGame.Press(KeyCode.E);
            // The rocket is read right after firing and again 0.3 s later, past the box, which
            // must be destroyed by then.
            var rocket = Object.FindObjectOfType<RocketController>();
            Assert.InRange(rocket.transform.position.z, 23f, 26f);
            // Unity's == counts a destroyed object as null, which a plain null-reference check
            // would not, so destroyed objects are compared with ==.
            Assert.True(box != null);
            Engine.Run(0.3f);
            Assert.InRange(rocket.transform.position.z, 26.5f, 28f);
            Assert.True(box == null);
            // After 3 s the rocket is back in the pool, and firing with nothing loaded leaves it
            // there.
            Engine.Run(3f);
            Assert.True(rocket.IsFree);
            TestGame.Press(KeyCode.E);
            Assert.True(rocket.IsFree);
            // A reload, a step left and an aim change, then firing takes the same pooled instance
            // again.
            TestGame.Press(KeyCode.Q);
            Engine.Run(1.1f);
            TestGame.Hold(KeyCode.A, 1f);
            TestGame.Drag(1300f, 0f, -5.35f);
            TestGame.Press(KeyCode.E);
            Assert.False(rocket.IsFree);

            // A step left of the tree and aimed a little below the horizon, it lands 185 m ahead
            // after 3.7 s; its 6 s timer frees it before its explosion ends, and the next shot must
            // not be cut short by that.
            TestGame.Press(KeyCode.Q);
            // The 6 s cover the flight and the timer that frees the rocket. The next shot, checked
            // 1 s in, must still be flying, reuse that single instance and spend the last rocket.
            Engine.Run(6f);
            Assert.True(rocket.IsFree);
            TestGame.Press(KeyCode.E);
            Engine.Run(1f);
            Assert.False(rocket.IsFree);
            Assert.Single(Object.FindObjectsOfType<RocketController>());
            Assert.Equal(0, Inventory.GetAmountResourceByName("rocket"));
        }

        /// <summary>
        /// The line ends on the ground at the spawn; a step left brings it over the pond.
        /// </summary>
        [Fact]
        public void PullingBeforeABiteCatchesNothingAndPullingOnABiteLandsTheFish()
        {
            StartWith("fishing_rod");
            Select(2);
            var fishes = _game.LevelManager.FishSpawnController;
            var rodHands = _player.PlayerEquipmentController.RodHands.HandsAnimation;
            // The first three presses cast onto the ground, so after the step left no Custom hand
            // animation is playing. The next three cast over the pond, where all 10 fish are still
            // spawned.
            TestGame.Press(KeyCode.E, 3);
            TestGame.Hold(KeyCode.A, 1f);
            Assert.False(rodHands.IsPlaying("Custom"));
            TestGame.Press(KeyCode.E, 3);
            Assert.Equal(10, fishes.FishSpawnCount);

            // Waits for the Custom animation, then presses up to 60 times until a fish leaves the
            // spawn count. The fish reaches the inventory only after the following 1.1 s.
            TestGame.Until(() => rodHands.IsPlaying("Custom") ? rodHands : null);
            for (int i = 0; i < 60 && fishes.FishSpawnCount == 10; i++)
            {
                TestGame.Press(KeyCode.E);
            }
            Assert.Equal(0, Inventory.GetAmountResourceByName("raw_sea_bream"));
            Engine.Run(1.1f);

            Assert.Equal(9, fishes.FishSpawnCount);
            Assert.Equal(1, Inventory.GetAmountResourceByName("raw_sea_bream"));
        }

        [Fact]
        public void APlacedBoxTurnsAndSnapsThenCanBeCarriedAndPutDown()
        {
            // The two boxes stack in slot 2.
            StartWith("wooden_box", "wooden_box");
            Select(2);
            // After a tiny step right, the placement template sits at (40, 0, 27). Turning it and
            // switching the grid on snaps it to the player's x after one frame.
            TestGame.Hold(KeyCode.D, 0.1f);
            var template = Object.FindObjectOfType<GroundPlacementRuntimePlaceSelector>();
            Assert.Equal(new Vector3(40f, 0f, 27f), template.transform.position);
            TestGame.Click(_screen.ConstructionButtons.RotateItemButton);
            TestGame.Click(_screen.ConstructionButtons.GridButton);
            Engine.Tick(TestGame.Frame);
            Assert.Equal(_player.CachedTransform.position.x, template.transform.position.x);

            // The box is built exactly where the template was, turned 15 degrees, and one box is
            // left in the slot.
            var spot = template.transform.position;
            TestGame.Press(KeyCode.E);
            var box = GameObject.Find("WoodenBox(Clone)").GetComponent<SimpleMoveableHitable>();
            Assert.Equal(spot, box.transform.position);
            Assert.Equal(15f, box.transform.rotation.eulerAngles.y, 1);
            Assert.Equal(1, Inventory.QuickSlots.Slots[2].PlacedItem.Amount);

            // F grabs the box into a GrabItemController, so walking left 0.5 s carries it to x 38.
            // A second F drops it there, unparented and with its collider on, and walking back
            // leaves it behind.
            TestGame.Press(KeyCode.F);
            Assert.IsType<GrabItemController>(Hands);
            TestGame.Hold(KeyCode.A, 0.5f);
            Assert.Equal(38f, box.transform.position.x, 1);
            TestGame.Press(KeyCode.F);
            TestGame.Hold(KeyCode.D, 0.5f);
            Assert.Equal(38f, box.transform.position.x, 1);
            Assert.Null(box.transform.parent);
            Assert.True(box.GetComponent<Collider>().enabled);
            Assert.IsType<EmptyItemController>(Hands);
        }

        [Fact]
        public void ANoteIsReadAndABlueprintIsLearnedOnce()
        {
            // The two oven blueprints stack in slot 2; Loot adds note_1 to the inventory, which
            // then goes to slot 3.
            StartWith("blueprint_oven", "blueprint_oven");
            TestGame.Loot(_game);
            TestGame.ToQuickSlots(_game, "note_1");

            // Using the note opens a dialog with its title and text keys, and closing it destroys
            // the dialog within 0.5 s.
            Select(3);
            var note = Object.FindObjectOfType<UiNoteDialogView>();
            Assert.Equal("note_1-title", note.TitleLabel.text);
            Assert.Equal("note_1-text", note.SubtitleLabel.text);
            TestGame.Click(note.CloseWindowButton);
            Engine.Run(0.5f);
            Assert.True(note == null);
            // The blueprint is used twice but learned once: only one of the two is spent and oven
            // appears once.
            Select(2);
            Select(2);

            Assert.Equal(1, Inventory.QuickSlots.Slots[2].PlacedItem.Amount);
            Assert.Equal(new[] { "oven" }, _player.PlayerStatsController.BlueprintsData.LearnedBlueprints);
        }
    }
}
