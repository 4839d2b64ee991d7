/*
 * Runs a background jet takeoff on a timer. The takeoff animation starts and the landing gear
 * drops at once. Lights and engines come on after 1 s, engine power is set to 0.8 at 3 s, and the
 * gear goes up at 20 s.
 */
using UnityEngine;
using System.Collections;


public class BackgroundJetPlaneTakeoffSceneEvent : ScriptedSceneEvent
{
    private JetAirplaneController _airplaneController;

    public override void StartEvent()
    {
        _airplaneController = GetComponent<JetAirplaneController>();
        StartCoroutine(TestPlane());
    }

    private IEnumerator TestPlane()
    {
        GetComponent<Animation>().Play("TestTakeOff");
        _airplaneController.ChassisInstantDown();
        yield return new WaitForSeconds(1.0f);
        _airplaneController.LightController.TurnOnAllLights();
        _airplaneController.EnginesController.StartEngines();
        yield return new WaitForSeconds(2.0f);
        _airplaneController.EnginesController.SetRpmByPower(0.8f, 4);
        yield return new WaitForSeconds(17.0f);
        _airplaneController.ChassisUp();
    }
}
