// Stand-in for Unity's UnityEngine.Camera (the engine is not rebuilt).
using System;

namespace UnityEngine
{
    /// <summary>Renders nothing; gives rays through its view, a 60° vertical field of view at the Screen's aspect.</summary>
    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>A ray from the camera's position through the viewport point (0..1 across, 0..1 up).</summary>
        public Ray ViewportPointToRay(Vector3 pos)
        {
            var halfHeight = (float)Math.Tan(FieldOfView * 0.5f * Math.PI / 180.0);
            var halfWidth = halfHeight * Screen.width / Screen.height;
            var direction = transform.forward
                + transform.right * ((pos.x - 0.5f) * 2f * halfWidth)
                + transform.up * ((pos.y - 0.5f) * 2f * halfHeight);
            return new Ray(transform.position, direction);
        }
    }
}
