using UnityEngine;

namespace Assets.Scripts.Models.DropableItems
{
    /// <summary>
    /// Saved state of one item lying on the ground.
    /// </summary>
    public class GroundItemSaveModel
    {
        public string ItemName;
        public int Amount;
        public float Condition;
        public Vector3 Position;
    }
}
