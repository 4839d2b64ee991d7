using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Loads prefabs by reference name (their Resources path) and instantiates them.
    /// </summary>
    public static class GameResourcesManager
    {
        public static GameObject LoadPrefabFromReference(string prefabReference)
        {
            return Resources.Load<GameObject>(prefabReference);
        }

        /// <summary>
        /// With a parent, worldPositionStays keeps the prefab's position as the world position;
        /// otherwise it becomes the position under the parent.
        /// </summary>
        public static GameObject InstantiateFromReference(string referenceName, GameObject parent = null, bool worldPositionStays = true)
        {
            GameObject prefab = LoadPrefabFromReference(referenceName);
            if (parent != null && !worldPositionStays)
            {
                return Object.Instantiate(prefab, parent.transform);
            }
            GameObject go = Object.Instantiate(prefab);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            return go;
        }

        /// <summary>
        /// Places the object at the parent's origin, keeping the prefab's own scale.
        /// </summary>
        public static GameObject InstantiateFromReferenceScaleSaving(string prefabReference, Transform parent)
        {
            GameObject prefab = LoadPrefabFromReference(prefabReference);
            GameObject go = Object.Instantiate(prefab, parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = prefab.transform.localScale;
            return go;
        }

        /// <summary>
        /// Adds the object under the parent at its origin, as NGUI adds widgets.
        /// </summary>
        public static GameObject AddChildFromReference(GameObject parent, string referenceName)
        {
            return NGUITools.AddChild(parent, LoadPrefabFromReference(referenceName));
        }
    }
}
