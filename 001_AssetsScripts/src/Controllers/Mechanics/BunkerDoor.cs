/*
 * A coded door that also needs a TeleportToScene component. Its Use opens the same code dialog as
 * DoorWithCode but adds an "ImTeleport" flag to the dialog arguments.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    [RequireComponent(typeof(TeleportToScene))]
    public class BunkerDoor : DoorWithCode, IInitializable, IBaseInteractive
    {
        /// <summary>
        /// Hides the base Init with new. The class lists the interfaces again, so calls through
        /// those interfaces reach these members, while calls through a DoorWithCode reference reach
        /// the base versions.
        /// </summary>
        public new void Init(GameManager gameManager)
        {
            base.Init(gameManager);            
        }
        /// <summary>
        /// Because IBaseInteractive is listed again on this class, interface calls use this Use and
        /// pass the extra flag. A caller holding a DoorWithCode reference gets the base dialog
        /// without it. It returns true even before Init.
        /// </summary>
        public new bool Use(PlayerViewController pvc = null)
        {
            if (Initialized)
            {
                GameManager.DisplayManager.ShowDialogView("DoorWithCodeDialogView", new Dictionary<string, object>() { { "door", this }, {"ImTeleport", true } });
            }

            return true;
        }
    }
}
