// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture (the NGUI package is absent).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
}
