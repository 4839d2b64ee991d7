/*
 * Lets an object be picked up and set down: Grab moves it under the player's carry point, and
 * Place returns it to the parent it had when grabbed. Init must run first to cache the rigidbody;
 * without one, only the transform is moved.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveable : MonoBehaviour, IInitializable, IMoveable
    {
        private Transform _oldParentTransform;

        private Rigidbody _rigidbody;

        public void Init(GameManager gameManager)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Zero local offset and rotation snap the object onto the carry point, and a kinematic
        /// body stops physics from moving it while carried.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            if (_rigidbody != null)
            {
                _rigidbody.isKinematic = true;
            }
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            if (_rigidbody != null)
            {
                _rigidbody.isKinematic = false;
            }
            return true;
        }
    }
}
