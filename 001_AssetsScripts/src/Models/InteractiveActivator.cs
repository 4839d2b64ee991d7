/*
 * An activator that can be used like any interactive. Init records the game manager for subclasses
 * and sets MainGameObject, and Use just runs Activate and always reports success.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// An activator the player uses by tapping it.
    /// </summary>
    public class InteractiveActivator : BaseActivator, IInitializable, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        protected GameManager GameManager;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            MainGameObject = gameObject;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The passed player is ignored.
            Activate();
            return true;
        }
    }
}
