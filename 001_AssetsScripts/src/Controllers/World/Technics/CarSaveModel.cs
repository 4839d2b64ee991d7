using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// Saved state of one car of the scene, in the scene's car order.
    /// </summary>
    public class CarSaveModel
    {
        public Vector3 Position;
        public Vector3 EulerAngles;
        public float GasLevel;
        public bool LightsOn;
    }
}
