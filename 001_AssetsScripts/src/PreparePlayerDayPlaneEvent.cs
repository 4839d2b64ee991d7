/*
 * Starts the player's day plane: lights and engines come on at once, and three seconds later
 * engine power is set to 0.5 with a second argument of 1.
 */
using UnityEngine;
using System.Collections;


public class PreparePlayerDayPlaneEvent : ScriptedSceneEvent
{
    private JetAirplaneController _airplaneController;
    
    public override void StartEvent()
    {
        _airplaneController = GetComponent<JetAirplaneController>();
        StartCoroutine(PreparePlane());
    }

    private IEnumerator PreparePlane()
    {   
        _airplaneController.LightController.TurnOnAllLights();
        _airplaneController.EnginesController.StartEngines();
        yield return new WaitForSeconds(3.0f);
        _airplaneController.EnginesController.SetRpmByPower(0.5f, 1);
    }
}
