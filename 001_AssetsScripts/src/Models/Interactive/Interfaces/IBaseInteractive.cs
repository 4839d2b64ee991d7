using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    /// <summary>
    /// A world object the player can use by tapping it.
    /// </summary>
    public interface IBaseInteractive
    {
        GameObject MainGameObject { get; set; }
        int GlobalId { get; set; }
        bool Use(PlayerViewController pvc = null);
    }
}
