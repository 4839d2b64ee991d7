/*
 * Checks Inventory on its own, with no scene. Items are built from inline JSON and put into an
 * inventory sized by Init, then counted or removed by name. Resources stack into one slot, while
 * each tool takes a slot of its own. A removal either takes the whole amount or leaves everything
 * as it was.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Xunit;

namespace Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// The model lists two names, so the counts below find it as both "Wood" and "wood".
        /// </summary>
        private static readonly ItemBase Wood = ItemResource.GetModel(new JSONObject("{\"names\":[\"wood\",\"Wood\"]}"));
        private static readonly ItemBase Hammer = ItemTool.GetModel(new JSONObject("{\"names\":[\"hammer\"],\"is_breakable\":true}"));

        private static Inventory NewInventory(int slots)
        {
            var inventory = new Inventory();
            inventory.Init(slots);
            return inventory;
        }

        [Fact]
        public void StackableItemsShareASlotAndToolsTakeTheirOwn()
        {
            var inventory = NewInventory(3);

            Assert.True(inventory.Add(new ItemHolder(Wood, 3, 1f)));
            Assert.True(inventory.Add(new ItemHolder(Wood, 2, 1f)));
            Assert.True(inventory.Add(new ItemHolder(Hammer, 1, 1f)));
            Assert.True(inventory.Add(new ItemHolder(Hammer, 1, 1f)));

            // Three slots are filled: the 3 and 2 wood share one slot and each hammer takes its
            // own, so none is free. A third hammer is refused, yet more wood still fits into the
            // existing stack.
            Assert.Equal(0, inventory.GetFreeSlotsAmount());
            Assert.Equal(5, inventory.GetAmountResourceByName("Wood"));
            Assert.Equal(2, inventory.GetAmountResourceByName("hammer"));
            Assert.False(inventory.Add(new ItemHolder(Hammer, 1, 1f)));
            Assert.True(inventory.Add(new ItemHolder(Wood, 1, 1f)));
        }

        [Fact]
        public void RemovingTakesAllOrNothingAndFreesEmptiedSlots()
        {
            var inventory = NewInventory(2);
            inventory.Add(new ItemHolder(Wood, 4, 1f));
            var changes = 0;
            inventory.OnChange += () => changes++;

            // Asking for 5 of 4 fails and must leave the count and OnChange untouched.
            Assert.False(inventory.RemoveAmountResourceByName("wood", 5));
            Assert.Equal(4, inventory.GetAmountResourceByName("wood"));
            Assert.Equal(0, changes);

            Assert.True(inventory.RemoveAmountResourceByName("wood", 4));
            // Taking all 4 empties the slot, which frees it and raises OnChange exactly once.
            Assert.Equal(2, inventory.GetFreeSlotsAmount());
            Assert.Equal(1, changes);
            Assert.True(inventory.ChangedAndNeedsRefresh);
        }
    }
}
