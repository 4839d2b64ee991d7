// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar (the NGUI package is absent).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Number of positions the value snaps to; 0 or 1 means any value.</summary>
    public int numberOfSteps;

    private float _value;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
                return (float)Mathf.RoundToInt(_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return _value;
        }
        set
        {
            float before = this.value;
            _value = Mathf.Clamp(value, 0f, 1f);
            if (before != this.value)
                EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
