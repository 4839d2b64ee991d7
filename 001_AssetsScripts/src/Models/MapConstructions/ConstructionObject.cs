using System;
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// A piece of a building. Its slots are its children with a ConstructionPartPlacer; a piece
    /// standing in a slot, as the slot's child, is this piece's child construction.
    /// </summary>
    public class ConstructionObject : MonoBehaviour
    {
        private readonly List<ConstructionPartPlacer> _placers = new List<ConstructionPartPlacer>();
        private ConstructionPartPlacer _parentPlacer;

        public event Action<ConstructionObject, ConstructionPartPlacer> OnChildConstructionPlaced;

        void Awake()
        {
            foreach (Transform child in transform)
            {
                var placer = child.GetComponent<ConstructionPartPlacer>();
                if (placer != null)
                {
                    _placers.Add(placer);
                }
            }

            if (transform.parent != null)
            {
                var parentPlacer = transform.parent.GetComponent<ConstructionPartPlacer>();
                if (parentPlacer != null)
                {
                    parentPlacer.transform.parent.GetComponent<ConstructionObject>().ChildPlaced(this, parentPlacer);
                }
            }
        }

        /// <summary>
        /// The piece standing in this piece's slot for the type, or null.
        /// </summary>
        public ConstructionObject GetObjectInPlacerType(ConstructionObjectType type)
        {
            foreach (var placer in _placers)
            {
                if (placer.PlacedObject != null && placer.ConnectableObjects.Contains(type))
                {
                    return placer.PlacedObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys this piece with every piece standing on it, and frees its slot.
        /// </summary>
        public void DestroyConstructionObject()
        {
            foreach (var placer in _placers)
            {
                if (placer.PlacedObject != null)
                {
                    placer.PlacedObject.DestroyConstructionObject();
                }
            }

            if (_parentPlacer != null)
            {
                _parentPlacer.PlacedObject = null;
            }
            Destroy(gameObject);
        }

        private void ChildPlaced(ConstructionObject child, ConstructionPartPlacer placer)
        {
            placer.PlacedObject = child;
            child._parentPlacer = placer;
            if (OnChildConstructionPlaced != null)
            {
                OnChildConstructionPlaced(child, placer);
            }
        }
    }
}
