using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// A body of water: its collider's box is the water. One of QualityObjects (the water surface
    /// at each quality level) is shown.
    /// </summary>
    public class WaterVolumeController : MonoBehaviour
    {
        public GameObject[] QualityObjects;

        public void SetWaterQuality(int quality)
        {
            for (int i = 0; i < QualityObjects.Length; i++)
            {
                QualityObjects[i].SetActive(i == quality);
            }
        }

        public bool IsPointInside(Vector3 point)
        {
            var bounds = GetComponent<Collider>().bounds;
            var offset = point - bounds.center;
            return Mathf.Abs(offset.x) <= bounds.size.x / 2f
                   && Mathf.Abs(offset.y) <= bounds.size.y / 2f
                   && Mathf.Abs(offset.z) <= bounds.size.z / 2f;
        }
    }
}
