// Stand-in for NGUI's UIScrollView and UIDragScrollView (the NGUI package is absent).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private Vector3 _startPosition;

    private void Awake()
    {
        _startPosition = transform.localPosition;
    }

    /// <summary>Scrolls the content back to where it was when the view woke.</summary>
    public void ResetPosition()
    {
        transform.localPosition = _startPosition;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
