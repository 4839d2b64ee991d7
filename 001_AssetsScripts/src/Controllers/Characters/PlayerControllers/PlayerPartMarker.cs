/*
 * Marks a GameObject as a given PlayerPart.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerPartMarker: UnityEngine.MonoBehaviour
    {
        public PlayerPart PlayerPart;
    }
}
