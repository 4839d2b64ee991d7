/*
 * Puts the player plane's landing gear down at once and turns its lights on with a false flag.
 * There is no wait before yield break, so both happen during StartEvent itself.
 */
using UnityEngine;
using System.Collections;


public class PlayerPlaneInitializeSceneEvent : ScriptedSceneEvent
{
    private JetAirplaneController _airplaneController;

    public override void StartEvent()
    {
        _airplaneController = GetComponent<JetAirplaneController>();
        StartCoroutine(TestPlane());
    }

    private IEnumerator TestPlane()
    {
        _airplaneController.ChassisInstantDown();
        _airplaneController.LightController.TurnOnAllLights(false);
        yield break;
    }
}
