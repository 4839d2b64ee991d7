// Stand-in for NGUI's TweenScale (the NGUI package is absent).
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;

    private float _factor;

    /// <summary>Scales <paramref name="go"/> from its current scale to <paramref name="scale"/> over <paramref name="duration"/> seconds.</summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null)
            tween = go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween._factor = 0f;
        tween.enabled = true;
        if (duration <= 0f)
            tween.Sample(1f);
        return tween;
    }

    private void Update()
    {
        _factor += Time.deltaTime / duration;
        Sample(Mathf.Clamp(_factor, 0f, 1f));
    }

    private void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
        if (factor >= 1f)
            enabled = false;
    }
}
