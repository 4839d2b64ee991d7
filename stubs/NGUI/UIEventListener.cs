// Stand-in for NGUI's UIEventListener (the NGUI package is absent).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    /// <summary>The listener kept on <paramref name="go"/>, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }
}
