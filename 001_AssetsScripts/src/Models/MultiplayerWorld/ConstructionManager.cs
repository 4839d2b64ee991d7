using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    /// <summary>
    /// The construction pieces the scene was built with. Pieces can only be destroyed while
    /// playing, so the save is the list of the WorldIds (GlobalIDComponent) of the pieces still
    /// standing, and a rebuild destroys the others.
    /// </summary>
    public class ConstructionManager : MonoBehaviour
    {
        private ConstructionObject[] _constructions;

        public void Init(GameManager gameManager)
        {
            _constructions = FindObjectsOfType<ConstructionObject>();
        }

        public List<string> GetSerializedConstructionObjects()
        {
            var standing = new List<string>();
            foreach (var construction in _constructions)
            {
                if (construction != null)
                {
                    standing.Add(construction.GetComponent<GlobalIDComponent>().WorldId);
                }
            }
            return standing;
        }

        public void RebuildMapConstructions(List<string> constructionObjects)
        {
            foreach (var construction in _constructions)
            {
                if (construction != null && !constructionObjects.Contains(construction.GetComponent<GlobalIDComponent>().WorldId))
                {
                    construction.DestroyConstructionObject();
                }
            }
        }
    }
}
