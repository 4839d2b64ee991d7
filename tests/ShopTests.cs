/*
 * Checks the shop, opened from the main menu or from the in-game money HUD. It covers coin offers
 * priced by the store, coin payments that only count once StandInStore.Pay has marked them, coins
 * earned by ads, and items bought with coins. Each test reads the results from the balance and its
 * labels, the inventory, the purchase list on the game server, achievements and analytics events.
 * Ad readiness and outcome are set through Advertisement.StandInReady and StandInResult before the
 * button is clicked.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.ShopUi;
using Stubs.GameServer;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ShopTests
    {
        /// <summary>
        /// Starts at the main menu and opens the shop with its button.
        /// </summary>
        private static UiNewShopView MenuShop(out GameManager game)
        {
            var menu = TestGame.StartToMainMenu(out game);
            TestGame.Click(menu.MenuButtonsPanel.ShopButton);
            return Object.FindObjectOfType<UiNewShopView>();
        }

        /// <summary>
        /// A new game with the shop opened from the money HUD, on its coins page.
        /// </summary>
        private static UiNewShopView GameShop(out GameManager game)
        {
            game = TestGame.StartNewGame();
            TestGame.Click(Hud(game).OpenShopButton);
            return Object.FindObjectOfType<UiNewShopView>();
        }

        /// <summary>
        /// Casts the current screen, so it only works while the in-game screen is shown.
        /// </summary>
        private static UiMoneyAmountHudView Hud(GameManager game)
        {
            return ((UiGameScreenView)game.DisplayManager.CurrentScreen).MoneyAmount;
        }

        private static void BuyCoins(string id)
        {
            // Offer finds the coin slot by its product id, and clicking the slot's buy button
            // starts the purchase.
            TestGame.Click(TestGame.Offer(id).BuyButton.gameObject);
        }

        private static ShopSlotController Item(string id)
        {
            // Single throws unless exactly one shown slot has id as its first name, so the item's
            // category page must be open.
            return Object.FindObjectsOfType<ShopSlotController>().Single(s => s.SlotItem.Names[0] == id);
        }

        private static string[] Purchases(GameManager game)
        {
            // Reads this user's purchase records back from the game server.
            return new GameServerClient().GetPurchases(game.GameServerApi.User.UserName).ToArray();
        }

        [Fact]
        public void CoinOffersShowTheStorePricesAndAPaidPurchaseAddsTheCoins()
        {
            GameManager game;
            var shop = MenuShop(out game);
            var medium = TestGame.Offer("coins_medium");

            Assert.Equal(new[] { "500", "3000", "100000" }, Object.FindObjectsOfType<ShopIapSlotController>().Select(s => s.AmountLabel.text));
            Assert.Equal("2520", medium.RegularAmountLabel.text);
            Assert.Equal("+20%", medium.PlusPercentLabel.text);
            Assert.Equal("shop-tag_popular", medium.TagLabel.text);
            // The price label shows the store's price string with its currency code.
            Assert.Equal("$4.99 USD", medium.BuyButton.Label.text);
            Assert.Equal("+100%", TestGame.Offer("coins_large").PlusPercentLabel.text);

            // Each buy is paid first, and the two grants of 100000 and 500 coins make 100500.
            StandInStore.Pay("coins_large");
            BuyCoins("coins_large");
            StandInStore.Pay("coins_small");
            BuyCoins("coins_small");

            Assert.Equal(100500, game.GameMoney.GetMoneyAmount());
            Assert.Equal("100500", shop.MoneyBalanceLabel.text);
            // Both coin purchases are recorded on the server with a money: prefix.
            Assert.Equal(2, Purchases(game).Count(p => p.StartsWith("money:StandIn.")));
            Assert.Equal(new[] { "Richman" }, game.DataManager.SocialManager.Platform.UnlockedAchievements);
            Assert.Contains(game.DataManager.Analytics.Tracker.Events, e => e.Category == "Purchase" && e.Label == "Android_coins_large");
        }

        [Fact]
        public void UnpaidPurchaseAddsNothing()
        {
            GameManager game;
            var shop = MenuShop(out game);

            BuyCoins("coins_large");

            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            Assert.Equal("0", shop.MoneyBalanceLabel.text);
            Assert.Empty(Purchases(game));
            Assert.Empty(game.DataManager.SocialManager.Platform.UnlockedAchievements);
        }

        [Fact]
        public void FinishedAdAddsThirtyCoins()
        {
            GameManager game;
            var shop = MenuShop(out game);
            // With no ad ready the first click adds nothing; the shop is then closed and reopened
            // from the menu once ads are ready.
            Advertisement.StandInReady = false;
            TestGame.Click(shop.WatchAdButton);
            TestGame.Click(shop.CloseWindowButton);
            Advertisement.StandInReady = true;
            Engine.Tick(TestGame.Frame);
            TestGame.Click(Object.FindObjectOfType<UiMainMenuScreenView>().MenuButtonsPanel.ShopButton);
            shop = TestGame.Until(() => Object.FindObjectOfType<UiNewShopView>());

            // Two finished ads at 30 coins each give 60, and each logs one Watch video event.
            TestGame.Click(shop.WatchAdButton);
            TestGame.Click(shop.WatchAdButton);

            Assert.Equal(60, game.GameMoney.GetMoneyAmount());
            Assert.Equal("60", shop.MoneyBalanceLabel.text);
            Assert.Equal(2, game.DataManager.Analytics.Tracker.Events.Count(e => e.Category == "Watch video"));
        }

        [Fact]
        public void SkippedFailedOrMissingAdWarnsAndAddsNothing()
        {
            GameManager game;
            var shop = MenuShop(out game);

            // Skipped and failed ads each log a Watch video event but pay nothing, while a click
            // with no ad ready logs none.
            Advertisement.StandInResult = ShowResult.Skipped;
            TestGame.Click(shop.WatchAdButton);
            Advertisement.StandInResult = ShowResult.Failed;
            TestGame.Click(shop.WatchAdButton);
            Advertisement.StandInReady = false;
            TestGame.Click(shop.WatchAdButton);
            // At 4.8 seconds two warning dialogs are up; by 5.2 seconds all three are shown, in
            // click order.
            Engine.Run(4.8f);
            Assert.Equal(2, Object.FindObjectsOfType<UiWarningDialogView>().Length);
            Engine.Run(0.4f);

            var texts = Object.FindObjectsOfType<UiWarningDialogView>().Select(d => d.WarningText.text);
            Assert.Equal(new[] { "ui-ad_was_skipped", "ui-ads_not_available", "ui-ads_not_available" }, texts);
            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            Assert.Equal(2, game.DataManager.Analytics.Tracker.Events.Count(e => e.Category == "Watch video"));
        }

        [Fact]
        public void CoinsBuyItemsAndPackagesAndBuyAndUseUsesAtOnce()
        {
            GameManager game;
            var shop = GameShop(out game);
            var player = game.LevelManager.Player;
            var inventory = player.InventoryController.PlayerInventory;
            StandInStore.Pay("coins_small");
            BuyCoins("coins_small");
            // coins_small gives 500 coins, and the main category holds the items bought below.
            TestGame.Click(shop.MainCategoryButton);
            // Taking damage first leaves room under the maximum, so the bandage's 20 health shows
            // in full.
            player.MakeDamage(30f);
            float health = player.PlayerStatsController.Health.CurrentValue;

            TestGame.Click(Item("starter_pack").BuyButton);
            TestGame.Click(Item("pistol").BuyButton);
            TestGame.Click(Item("bandage").BuyAndUseButton);

            // 500 coins less the three buys leaves 60. The starter pack adds 10 wood, 10 stone and
            // a hammer, and Buy and Use consumes the bandage at once.
            Assert.Equal(60, game.GameMoney.GetMoneyAmount());
            Assert.Equal(new[] { 10, 10, 1, 1, 0 }, new[] { "wood", "stone", "hammer", "pistol", "bandage" }.Select(inventory.GetAmountResourceByName));
            Assert.Equal(health + 20f, player.PlayerStatsController.Health.CurrentValue);
            // Skip(1) drops the coin purchase, which is recorded first.
            Assert.Equal(new[] { "item:starter_pack", "item:pistol", "item:bandage" }, Purchases(game).Skip(1));
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void TooFewCoinsBuyNothing()
        {
            GameManager game;
            var shop = GameShop(out game);
            var inventory = game.LevelManager.Player.InventoryController.PlayerInventory;
            // One ad gives 30 coins, too few for a hammer or a bandage, so both clicks below
            // change nothing and record nothing.
            TestGame.Click(shop.WatchAdButton);
            TestGame.Click(shop.MainCategoryButton);

            TestGame.Click(Item("hammer").BuyButton);
            TestGame.Click(Item("bandage").BuyAndUseButton);
            Assert.Equal(30, game.GameMoney.GetMoneyAmount());
            Assert.Equal(0, inventory.GetAmountResourceByName("hammer"));
            Assert.Empty(Purchases(game));

            // Pistol ammo costs 20 of the 30 coins, leaving 10.
            TestGame.Click(Item("pistol_ammo").BuyButton);
            Assert.Equal(10, game.GameMoney.GetMoneyAmount());
            Assert.Equal(1, inventory.GetAmountResourceByName("pistol_ammo"));
        }

        [Fact]
        public void MoneyHudFollowsTheBalanceAndOpensTheShop()
        {
            var game = TestGame.StartNewGame();
            var hud = Hud(game);
            Assert.Equal("0", hud.MoneyAmountLabel.text);

            TestGame.Click(hud.OpenShopButton);
            var shop = Object.FindObjectOfType<UiNewShopView>();
            // The open shop disables the main game camera, and closing the shop enables it again.
            Assert.False(game.DisplayManager.CurrentMainCamera.enabled);
            TestGame.Click(shop.WatchAdButton);
            Assert.Equal("30", hud.MoneyAmountLabel.text);
            TestGame.Click(shop.ConstructionCategoryButton);
            // Wood costs 5 coins, taking the HUD from 30 to 25 while the shop is still open.
            TestGame.Click(Item("wood").BuyButton);
            Assert.Equal("25", hud.MoneyAmountLabel.text);
            TestGame.Click(shop.CloseWindowButton);
            Engine.Run(1f);

            // Unity's == treats the destroyed shop as null, so one second after closing it is
            // gone.
            Assert.True(shop == null);
            Assert.True(game.DisplayManager.CurrentMainCamera.enabled);
            Assert.Equal("25", hud.MoneyAmountLabel.text);
        }
    }
}
