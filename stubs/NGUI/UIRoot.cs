// Stand-in for NGUI's UIRoot (the NGUI package is absent).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>The virtual screen height the UI is laid out for.</summary>
    public int manualHeight = 720;

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; }
    }

    private void OnEnable()
    {
        if (!list.Contains(this))
            list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void OnDestroy()
    {
        list.Remove(this);
    }
}
