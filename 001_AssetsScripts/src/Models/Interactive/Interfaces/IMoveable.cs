using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    /// <summary>
    /// A placed object the player can pick up, carry and put down again.
    /// </summary>
    public interface IMoveable
    {
        bool Grab(PlayerViewController player);
        bool Place();
    }
}
