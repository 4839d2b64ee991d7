using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// A special object built onto a construction piece, its Parent.
    /// </summary>
    public class ConstructionCustomObject : MonoBehaviour
    {
        public ConstructionObject Parent
        {
            get { return GetComponentInParent<ConstructionObject>(); }
        }
    }
}
