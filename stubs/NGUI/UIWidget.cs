// Stand-in for NGUI's UIWidget (the NGUI package is absent).
using UnityEngine;

public class UIWidget : UIRect
{
    public delegate void OnDimensionsChanged();

    /// <summary>Called on the widget's layout frame: the first Update after it becomes active.</summary>
    public OnDimensionsChanged onChange;

    private Color _color = Color.white;
    private bool _layoutPending = true;

    public int width = 100;

    public int height = 100;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 position = cachedTransform.localPosition;
        position.x = Mathf.RoundToInt(position.x);
        position.y = Mathf.RoundToInt(position.y);
        position.z = Mathf.RoundToInt(position.z);
        cachedTransform.localPosition = position;
    }

    protected virtual void OnEnable()
    {
        _layoutPending = true;
    }

    /// <summary>
    /// In this stub onChange fires once, on the first Update after each enable; in NGUI it fires
    /// when the widget's dimensions change.
    /// </summary>
    protected virtual void Update()
    {
        if (!_layoutPending)
            return;
        _layoutPending = false;
        if (onChange != null)
            onChange();
    }
}
