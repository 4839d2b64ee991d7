using DG.Tweening;
using UnityEngine;

/// <summary>
/// A jet's engines: started at idle power, then spun to a power share over a given time.
/// </summary>
public class EnginesController : MonoBehaviour
{
    public AudioSource EnginesAudio;
    public float IdlePower = 0.2f;

    public bool IsRunning { get; private set; }
    public float Power { get; private set; }

    public void StartEngines()
    {
        IsRunning = true;
        Power = IdlePower;
        EnginesAudio.Play();
    }

    public void SetRpmByPower(float power, float time)
    {
        DOTween.To(() => Power, value => Power = value, power, time);
    }
}
