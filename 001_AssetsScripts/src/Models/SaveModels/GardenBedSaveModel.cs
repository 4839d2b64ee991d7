/*
 * Saved state of a garden bed: item, current plant, growth start and flag, placement and inventory
 * list.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class GardenBedSaveModel
    {
        public string BaseItemName;
        public string CurrentPlant;
        public DateTime StartTime;
        public bool GrowUp;
        public Vector3 Position;
        public Vector3 Rotation;
        public InventoryBaseListSaveModel InventoryList;
    }
}
