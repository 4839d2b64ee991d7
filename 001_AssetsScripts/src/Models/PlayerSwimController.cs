/*
 * Each frame after Initialize, a ray is cast 8 units straight down from the player camera.
 * InWaterMode is set to whether the collider it hits has a WaterVolumeController. When the ray
 * hits nothing, the mode keeps its last value.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class PlayerSwimController : MonoBehaviour
    {
        PlayerViewController _pvc;
        bool _initialized = false;

        public void Initialize(PlayerViewController pvc)
        {
            _pvc = pvc;
            _initialized = true;
        }
        void Update()
        {
            if (!_initialized)
                return;
            Ray ray = new Ray(_pvc.PlayerCameraFxController.PlayerCamera.transform.position, Vector3.down);
            Debug.DrawRay(_pvc.PlayerCameraFxController.PlayerCamera.transform.position, Vector3.down, Color.magenta, 0.5f);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 8))
            {
                Debug.LogWarning(hit.collider.gameObject.name);
                var waterVolume = hit.collider.gameObject.GetComponent<WaterVolumeController>();
                if (waterVolume != null)
                {
					_pvc.PlayerMovementController.InWaterMode = true;
                }
                else
                {
					_pvc.PlayerMovementController.InWaterMode = false;
                }
            }
        }
    }
}
