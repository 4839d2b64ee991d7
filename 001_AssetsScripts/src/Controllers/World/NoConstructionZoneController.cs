/*
 * On Awake, turns off the object's MeshRenderer if it has one, leaving the object itself active.
 */
using UnityEngine;


namespace Assets.Scripts.Controllers.World
{
    public class NoConstructionZoneController:  MonoBehaviour
    {
        void Awake()
        {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.enabled = false;
            }
        }
    }
}
