using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// Sits on a collider of a hitable object and points hits at the object itself.
    /// </summary>
    public class HitableReference : MonoBehaviour
    {
        public GameObject HitableObject;
    }
}
