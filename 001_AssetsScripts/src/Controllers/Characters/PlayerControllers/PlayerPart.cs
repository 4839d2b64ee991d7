/*
 * Names the parts of the player: body, head and hands.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public enum PlayerPart
    {
        Body,
        Head,
        Hands
    }
}
