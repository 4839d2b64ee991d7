/*
 * Holds a string identifier for a scene object, which GenerateWorldId fills with a new random
 * GUID.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class GlobalIDComponent : MonoBehaviour
    {
        [SerializeField]
        public string WorldId;

        public void GenerateWorldId()
        {
            WorldId = Guid.NewGuid().ToString();
        }
    }
}
