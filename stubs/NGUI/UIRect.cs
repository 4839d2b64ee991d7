// Stand-in for NGUI's UIRect (the NGUI package is absent).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public Transform cachedTransform
    {
        get { return transform; }
    }
}
