using System.Collections;
using UnityEngine;

/// <summary>
/// A jet's lights: the steady ones and the blinking beacons.
/// </summary>
public class LightController : MonoBehaviour
{
    public Light[] Lights;
    public Light[] Beacons;
    public float BeaconInterval = 1f;

    private Coroutine _beaconsCoroutine;

    /// <summary>
    /// A parked jet shows its lights without beacons; the beacons blink once it gets ready to go.
    /// </summary>
    public void TurnOnAllLights(bool withBeacons = true)
    {
        foreach (var light in Lights)
        {
            light.enabled = true;
        }

        if (withBeacons && _beaconsCoroutine == null)
        {
            _beaconsCoroutine = StartCoroutine(BlinkBeacons());
        }
    }

    private IEnumerator BlinkBeacons()
    {
        while (true)
        {
            foreach (var beacon in Beacons)
            {
                beacon.enabled = !beacon.enabled;
            }
            yield return new WaitForSeconds(BeaconInterval);
        }
    }
}
