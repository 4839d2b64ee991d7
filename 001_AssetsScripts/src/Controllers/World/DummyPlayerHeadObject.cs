/*
 * Component that only holds a reference to the player's real PlayerHeadObject.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class DummyPlayerHeadObject : MonoBehaviour
    {
        public PlayerHeadObject PlayerRealHead;
    }
}
