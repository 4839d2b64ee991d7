using UnityEngine;

namespace Assets.Scripts.Controllers.Map
{
    /// <summary>
    /// The map camera, looking down: dragging the pointer (KeyCode.Mouse0) moves it over the
    /// map. Its position stays within BoundsX and BoundsZ, and its height within BoundsY, each
    /// given as {min, max}.
    /// </summary>
    public class ControlTopDownCameraByTouch : MonoBehaviour
    {
        public float DragSpeed = 1f;
        public float[] BoundsX = { -2000f, 2000f };
        public float[] BoundsY = { 50f, 1000f };
        public float[] BoundsZ = { -2000f, 2000f };

        private Vector3 _lastPointerPosition;

        void Update()
        {
            var pointerPosition = Input.mousePosition;
            if (Input.GetKey(KeyCode.Mouse0))
            {
                var drag = pointerPosition - _lastPointerPosition;
                var position = transform.position - new Vector3(drag.x, 0f, drag.y) * DragSpeed;
                position.x = Mathf.Clamp(position.x, BoundsX[0], BoundsX[1]);
                position.y = Mathf.Clamp(position.y, BoundsY[0], BoundsY[1]);
                position.z = Mathf.Clamp(position.z, BoundsZ[0], BoundsZ[1]);
                transform.position = position;
            }
            _lastPointerPosition = pointerPosition;
        }
    }
}
