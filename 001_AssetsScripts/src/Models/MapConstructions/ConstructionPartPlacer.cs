using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// A slot of a construction where another piece can stand: one of ConnectableObjects. The
    /// piece standing in it is a child of the slot.
    /// </summary>
    public class ConstructionPartPlacer : MonoBehaviour
    {
        public List<ConstructionObjectType> ConnectableObjects = new List<ConstructionObjectType>();

        public ConstructionObject PlacedObject { get; set; }
    }
}
