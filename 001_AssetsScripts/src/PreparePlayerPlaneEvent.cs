/*
 * Gets the player plane ready for departure on a timer. The right door opens almost instantly
 * while lights and engines start at once. Power goes to 0.7 at 9 s, the door closes at 14 s, and
 * power rises to 0.8 at 16 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;


public class PreparePlayerPlaneEvent : ScriptedSceneEvent
{
    private JetAirplaneController _airplaneController;
    
    public override void StartEvent()
    {
        _airplaneController = GetComponent<JetAirplaneController>();
        StartCoroutine(PreparePlane());
    }

    private IEnumerator PreparePlane()
    {
        _airplaneController.RightDoorController.Open(0.001f);
        _airplaneController.LightController.TurnOnAllLights();
        _airplaneController.EnginesController.StartEngines();
        yield return new WaitForSeconds(1.0f);

        

        yield return new WaitForSeconds(8.0f);

        _airplaneController.EnginesController.SetRpmByPower(0.7f, 3);

        yield return new WaitForSeconds(5.0f);

        _airplaneController.CloseRightDoor();
        yield return new WaitForSeconds(2.0f);
        _airplaneController.EnginesController.SetRpmByPower(0.8f, 1);
    }
}
