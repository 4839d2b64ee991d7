/*
 * Tests the electricity network end to end. A control unit burns fuel cells from a tank to produce
 * power and hands it to switch lines, and lamps and an electric oven draw from a line while that
 * line is on. Every action goes through the player: Use brings a part in front of the camera for
 * an E press, and the dialogs that opens are then clicked. PowerUp gives a started game whose unit
 * has taken its lines and is running, and ConnectToSwitch then moves a consumer onto the switch's
 * line. Most tests build on both before checking colours, labels, fuel and restores from saves.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.Electricity;
using Assets.Scripts.UI.GameUi.Recipes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Engine")]
    public class ElectricityTests
    {
        /// <summary>
        /// Puts the part in front of the player's camera and presses E: a tap uses it, a long tap
        /// opens its settings. The views show the result a frame later.
        /// </summary>
        private static void Use(GameManager game, Component part, bool longTap = false)
        {
            var camera = game.LevelManager.Player.PlayerCameraFxController.PlayerCamera.transform;
            var place = part.transform.position;
            // Two units ahead along the camera's forward axis is where the E press reaches the
            // part; the old position is put back after the press so the scene is left as it was.
            part.transform.position = camera.position + camera.forward * 2f;
            // A 0.7 s hold counts as a long tap and opens settings, while a single frame counts as
            // a tap.
            TestGame.Hold(KeyCode.E, longTap ? 0.7f : TestGame.Frame);
            part.transform.position = place;
            Engine.Tick(TestGame.Frame);
        }

        private static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// A new game whose control unit takes the free parts and is switched on in its dialog.
        /// </summary>
        private static ElectricalControlUnitDialogView PowerUp(out GameManager game)
        {
            game = TestGame.StartNewGame();
            Engine.Tick(TestGame.Frame);
            Use(game, Find<ElectricalControlUnitInteractive>(), true);
            var dialog = Find<ElectricalControlUnitDialogView>();
            // Connect must come before power: the first test shows that pressing power on an
            // unconnected unit leaves it gray.
            TestGame.Click(dialog.ConnectButton);
            TestGame.Click(dialog.PowerButton);
            return dialog;
        }

        /// <summary>
        /// Moves the lamp's consumer along the lines in its dialog until it is on the switch's line.
        /// </summary>
        private static ElectricConsumerDialogView ConnectToSwitch(GameManager game, Component lamp)
        {
            Use(game, lamp);
            // The newest opened dialog is taken as the consumer's; the cast throws if it is of
            // another type.
            var dialog = (ElectricConsumerDialogView)game.DisplayManager.CurrentScreen.OpenedDialogViews.Last();
            var line = Find<ElectricSwitchInteractive>().GetComponent<ElectricSwitchComponent>();
            // There are at most three presses; if the switch's line is not reached by then, the
            // dialog is returned anyway and the test's later checks fail.
            for (int i = 0; i < 3 && lamp.GetComponent<ElectricConsumerComponent>().ConnectedSwitch != line; i++)
            {
                TestGame.Click(dialog.NextLineButton);
            }
            return dialog;
        }

        [Fact]
        public void ControlUnitTakesItsPartsAndBurnsFuelWhileItIsOn()
        {
            var game = TestGame.StartNewGame();
            Engine.Tick(TestGame.Frame);
            var ecu = Find<ElectricalControlUnitInteractive>();
            var tank = Find<FuelTankInteractive>();
            Use(game, ecu, true);
            var dialog = Find<ElectricalControlUnitDialogView>();
            TestGame.Click(dialog.PowerButton);
            // The unit stays gray because power alone does nothing while it has no lines.
            Assert.Equal(Color.gray, ecu.EcuMeshRenderer.material.color);

            TestGame.Click(dialog.ConnectButton);
            Assert.Equal(Color.red, ecu.EcuMeshRenderer.material.color);
            var line = Find<ElectricSwitchInteractive>().GetComponent<ElectricSwitchComponent>();
            // The connect step registers the unit's first line under its id with the suffix "_0".
            Assert.Same(line, game.LevelManager.ElectricityManager.Switches[ecu.Id + "_0"]);
            TestGame.Click(dialog.PowerButton);
            Engine.Run(10f);
            Assert.Equal(Color.green, ecu.EcuMeshRenderer.material.color);
            Assert.Equal(new[] { "ui-ecu_state_Working", "100/100" }, new[] { dialog.StateLabel.text, dialog.ProducePowerLabel.text });
            int fuel = tank.CurrentFuelCellsAmount;
            // After 10 s of running, the tank holds 96 or 97 of its 100 cells.
            Assert.InRange(fuel, 96, 97);

            TestGame.Click(dialog.PowerButton);
            Engine.Run(10f);
            // Switched off, the unit reports NotEnoughPower and 0 produced, and the fuel reading
            // stays where it stopped.
            Assert.Equal(new[] { "ui-ecu_state_NotEnoughPower", "0/100", fuel + "/100" }, new[] { dialog.StateLabel.text, dialog.ProducePowerLabel.text, dialog.FuelLabel.text });
            Assert.Equal(fuel, tank.CurrentFuelCellsAmount);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void LampsFollowTheSwitchAndTheirDialogsShowIt()
        {
            GameManager game;
            var ecuDialog = PowerUp(out game);
            var home = Find<ElectricHomeLampInteractive>();
            var street = Find<StreetLampInteractive>();
            var lineSwitch = Find<ElectricSwitchInteractive>();
            // The home lamp's dialog is closed first, so the street lamp's dialog is the last
            // opened one that ConnectToSwitch reads.
            ConnectToSwitch(game, home).AnimatedClose();
            var dialog = ConnectToSwitch(game, street);
            // Both lamps are on the line, but the line is still off.
            Assert.Equal("ui-power_off", dialog.StateLabel.text);

            Use(game, lineSwitch);
            Assert.True(home.LightObject.gameObject.activeSelf && street.LightObject.gameObject.activeSelf);
            // The street lamp's second material takes the light's colour while lit and turns gray
            // once the line goes off.
            Assert.Equal(street.LightObject.color, street.GetComponentInChildren<MeshRenderer>().materials[1].color);
            // With both lamps lit, the unit's consumption reads 20 of its 70, and it falls back to
            // 0/70 when the line is turned off.
            Assert.Equal(new[] { "ui-power_on", "20/70" }, new[] { dialog.StateLabel.text, ecuDialog.ConsumptionLabel.text });
            Use(game, lineSwitch, true);
            var switchDialog = Find<ElectricSwitchDialogView>();
            Assert.Equal(new[] { "ui-switch_on", "20", Find<ElectricalControlUnitInteractive>().Id },
                new[] { switchDialog.StateLabel.text, switchDialog.PowerLabel.text, switchDialog.EcuLabel.text });

            Use(game, lineSwitch);
            Assert.False(home.LightObject.gameObject.activeSelf || street.LightObject.gameObject.activeSelf);
            Assert.Equal(Color.gray, street.GetComponentInChildren<MeshRenderer>().materials[1].color);
            Assert.Equal(Color.red, lineSwitch.SwitchRenderer.material.color);
            Assert.Equal(new[] { "ui-switch_off", "0/70" }, new[] { switchDialog.StateLabel.text, ecuDialog.ConsumptionLabel.text });
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void RgbLampShowsTheChosenColourOnlyWhilePowered()
        {
            GameManager game;
            PowerUp(out game);
            var lamp = Find<ElectricHomeRgbLampInteractive>();
            var dialog = (RgbLampDialogView)ConnectToSwitch(game, lamp);
            TestGame.Click(dialog.NextColorButton);
            TestGame.Click(dialog.NextColorButton);
            // Two colour steps taken while unpowered leave the light gray; once powered, the
            // choice shows as blue.
            Assert.Equal(Color.gray, lamp.LightObject.color);

            Use(game, Find<ElectricSwitchInteractive>());
            Assert.Equal(Color.blue, lamp.LightObject.color);
            TestGame.Click(dialog.NextColorButton);
            // 4.1 s gives the next colour time to reach the lamp's material.
            Engine.Run(4.1f);
            Assert.Equal(Color.red, lamp.GetComponentInChildren<MeshRenderer>().materials[1].color);
        }

        [Fact]
        public void ElectricOvenCooksWhilePoweredAndWaitsWithoutPower()
        {
            GameManager game;
            var ecuDialog = PowerUp(out game);
            var oven = Find<ElectricOvenInteractive>();
            var playerPanel = game.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel;
            TestGame.Fish(game);
            Use(game, oven);
            TestGame.Click(playerPanel.CloseButton);
            Engine.Run(0.5f);
            Use(game, oven);
            var panel = playerPanel.ElectricOvenPanel;
            TestGame.Click(panel.HelpButton);
            Assert.Single(Object.FindObjectsOfType<UiRecipesListView>());
            TestGame.Move(playerPanel.BagInventorySlotsPanel, "raw_sea_bream");
            TestGame.Click(panel.StartButton);
            // Starting with the raw fish in place shows the power as on and the cooked fish as the
            // product.
            Assert.Equal(new[] { "ui-power_on", "item-cooked_sea_bream" }, new[] { panel.PowerLabel.text, panel.StatusLabel.text });
            Engine.Run(60f);

            TestGame.Click(ecuDialog.PowerButton);
            float progress = oven.GetWorkStatus().CurrentResourceConversionTime;
            Engine.Run(60f);
            // With the power cut, 60 s pass without the conversion time advancing.
            Assert.Equal(progress, oven.GetWorkStatus().CurrentResourceConversionTime);
            Assert.Equal("ui-power_off", panel.PowerLabel.text);
            TestGame.Click(ecuDialog.PowerButton);
            // 60 s before the cut plus 61 s after it give 121 s of power, enough for the fish to
            // finish; the cooked fish is then moved from the oven's output to the player.
            Engine.Run(61f);
            TestGame.Move(panel.DestinationSlots, "cooked_sea_bream");
            Assert.Equal(1, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("cooked_sea_bream"));
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void FuelRunningOutCutsThePowerToTheConsumers()
        {
            GameManager game;
            PowerUp(out game);
            var lamp = Find<ElectricHomeLampInteractive>();
            ConnectToSwitch(game, lamp);
            Use(game, Find<ElectricSwitchInteractive>());
            // With one lamp lit, the fuel lasts past 280 s but is gone by 320 s; the unit then
            // turns yellow and the lamp goes dark.
            Engine.Run(280f);
            Assert.True(lamp.LightObject.gameObject.activeSelf);

            Engine.Run(40f);
            Assert.Equal(Color.yellow, Find<ElectricalControlUnitInteractive>().EcuMeshRenderer.material.color);
            Assert.Equal(0, Find<FuelTankInteractive>().CurrentFuelCellsAmount);
            Assert.False(lamp.LightObject.gameObject.activeSelf);
        }

        /// <summary>
        /// The save goes through its JSON; travelling to the island loads the scene anew from it.
        /// </summary>
        [Fact]
        public void TheWholeSetIsRestoredFromTheSave()
        {
            GameManager game;
            PowerUp(out game);
            var ecu = Find<ElectricalControlUnitInteractive>();
            // One colour step on the RGB lamp, which must show as green after the reload.
            TestGame.Click(((RgbLampDialogView)ConnectToSwitch(game, Find<ElectricHomeRgbLampInteractive>())).NextColorButton);
            ConnectToSwitch(game, Find<StreetLampInteractive>());
            Use(game, Find<ElectricSwitchInteractive>());
            Engine.Run(20f);
            string id = ecu.Id;
            int fuel = Find<FuelTankInteractive>().CurrentFuelCellsAmount;

            var saveLoad = game.DataManager.SaveLoadManager;
            saveLoad.TravelToScene("MainIsland");
            // Rebuilding the save model from its own JSON text means the reload uses only what
            // survives serialisation.
            saveLoad.GameWorldSaveModel = new SaveModel(saveLoad.GameWorldSaveModel.GetSerializedJson().ToString());
            // Unity's == reports a destroyed object as null, so this waits until the old unit is
            // gone and a player exists again.
            TestGame.Until(() => ecu == null ? game.LevelManager.Player : null);
            ecu = Find<ElectricalControlUnitInteractive>();
            Assert.Equal(new object[] { id, EcuState.Working, 100f, 20f, 2 }, new object[] { ecu.Id, ecu.State, ecu.CurrentProducePower, ecu.CurrentPowerConsumption, ecu.ConnectedSwitches.Count });
            // A cell may burn between the reading and the save, so one fewer is accepted.
            Assert.InRange(Find<FuelTankInteractive>().CurrentFuelCellsAmount, fuel - 1, fuel);
            Engine.Run(4.1f);
            Assert.Equal(Color.green, Find<ElectricHomeRgbLampInteractive>().LightObject.color);
            Assert.True(Find<StreetLampInteractive>().LightObject.gameObject.activeSelf);
            // The reload must not leave the old unit registered beside the new one.
            Assert.Single(game.LevelManager.ElectricityManager.ControlUnits);
        }

        /// <summary>
        /// A unit saved working with no line on comes back from Continue running its generator.
        /// </summary>
        [Fact]
        public void AUnitSavedWorkingProducesAgainAfterContinue()
        {
            GameManager game;
            PowerUp(out game).AnimatedClose();
            TestGame.SaveExitAndContinue(game);
            Use(game, Find<ElectricalControlUnitInteractive>(), true);
            var dialog = Find<ElectricalControlUnitDialogView>();
            Assert.Equal(new[] { "ui-ecu_state_Working", "100/100" }, new[] { dialog.StateLabel.text, dialog.ProducePowerLabel.text });
        }

        /// <summary>
        /// A unit loaded under a taken id gets its own in RestoreFromModel and leaves the parts to
        /// the holder; one that goes before that does not unregister the holder.
        /// </summary>
        [Fact]
        public void ALoadedDuplicateUnitLeavesTheUnitHoldingItsId()
        {
            GameManager game;
            PowerUp(out game);
            var ecu = Find<ElectricalControlUnitInteractive>();
            var units = game.LevelManager.ElectricityManager.ControlUnits;
            var duplicate = Object.Instantiate(ecu);
            duplicate.Init(game, null);
            duplicate.SetModel(ecu.GetModel());
            // Because the copy's model is the original's, both claim one id until RestoreFromModel
            // runs; afterwards the original still holds its two lines.
            game.LevelManager.ElectricityManager.RestoreFromModel();
            Assert.Same(duplicate, units[duplicate.Id]);
            Assert.Empty(duplicate.ConnectedSwitches);
            Assert.Equal(2, ecu.ConnectedSwitches.Count);

            var broken = Object.Instantiate(ecu);
            broken.Init(game, null);
            broken.SetModel(ecu.GetModel());
            // This copy is destroyed before any restore, while it still carries the original's id;
            // a frame later, the original must still be the unit registered under that id.
            Object.Destroy(broken.gameObject);
            Engine.Tick(TestGame.Frame);
            Assert.Same(ecu, units[ecu.Id]);
        }
    }
}
