/*
 * Counters for player activity, incremented by other controllers, such as the distance from
 * ApplyMoveVector.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerRatingsRuntimeController
    {
        public int PlayerHunted { get; set; }
        public int PlayerMined { get; set; }
        public float PlayerWalked { get; set; }
        public int PlayerBuilded { get; set; }
        public int PlayerFarmed { get; set; }
        public float PlayerDrived { get; set; }
    }
}
