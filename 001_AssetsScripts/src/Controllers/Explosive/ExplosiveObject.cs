using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.Explosive
{
    /// <summary>
    /// Sits on a rocket. Its explosion hits every hitable object within Radius; the hit weakens
    /// linearly with distance, from full at the centre to nothing at the edge.
    /// </summary>
    public class ExplosiveObject : MonoBehaviour
    {
        public float Radius = 5.0f;

        public void Explode(ItemRocket item)
        {
            Vector3 center = transform.position;
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                IHitable hitable = behaviour as IHitable;
                if (hitable == null)
                {
                    continue;
                }
                float distance = Vector3.Distance(center, behaviour.transform.position);
                if (distance < Radius)
                {
                    hitable.Hit(item, 1.0f - distance / Radius);
                }
            }
        }
    }
}
