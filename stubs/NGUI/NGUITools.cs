// Stand-in for NGUI's NGUITools (the NGUI package is absent).
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates <paramref name="prefab"/> under <paramref name="parent"/> at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab, parent.transform);
        Transform t = child.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        child.layer = parent.layer;
        return child;
    }
}
