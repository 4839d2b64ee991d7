/*
 * Starts the player plane's takeoff by playing its aircraft animation. The coroutine ends one
 * frame later, while the Animation component keeps playing the clip on its own.
 */
using UnityEngine;
using System.Collections;


public class StartTakeoffPlayerPlaneEvent : ScriptedSceneEvent
{
    private JetAirplaneController _airplaneController;
    
    public override void StartEvent()
    {
        _airplaneController = GetComponent<JetAirplaneController>();
        StartCoroutine(StartPlaneTakeoff());
    }

    private IEnumerator StartPlaneTakeoff()
    {   
        GetComponent<Animation>().Play("AirportIntroPlayerAircraftAnimation");
        yield return null;        
    }
}
