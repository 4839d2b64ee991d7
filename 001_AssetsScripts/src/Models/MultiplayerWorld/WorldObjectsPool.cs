using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Interfaces;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    /// <summary>
    /// Registry of the objects placed in the world, by global id.
    /// </summary>
    public static class WorldObjectsPool
    {
        private static readonly Dictionary<int, IBaseInteractive> GroundPlacedItems = new Dictionary<int, IBaseInteractive>();
        private static int _lastGlobalId;

        /// <summary>
        /// A global id of -1 gives the item the next free id.
        /// </summary>
        public static void AddGroundPlacedItem(IBaseInteractive item, int globalId)
        {
            if (globalId == -1)
            {
                globalId = ++_lastGlobalId;
            }
            else if (globalId > _lastGlobalId)
            {
                _lastGlobalId = globalId;
            }
            item.GlobalId = globalId;
            GroundPlacedItems[globalId] = item;
        }

        public static void RemoveGroundPlacedItem(IBaseInteractive item)
        {
            GroundPlacedItems.Remove(item.GlobalId);
        }
    }
}
