/*
 * Runs the camera shot outside the terminal while the player plane is prepared, then starts the
 * takeoff and the shot inside the aircraft. It registers itself as the current main event and
 * starts both plane-preparation events at once. The camera fades in over 1 s, skipping is allowed
 * from 3 s, the fade-out starts at 36 s and the camera turns off at 37 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerCameraOutsideTerminalEvent : ScriptedSceneEvent
{
    private Coroutine _eventCoroutine;
   
    public override void StartEvent()
    {
        _scriptedEventsController.CurrentMainEvent = this;
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        _scriptedEventsController.StartEventById("PreparePlayerPlaneEvent");
        _scriptedEventsController.StartEventById("PreparePlayerDayPlaneEvent");

        var cameraController = GetComponentInChildren<ScriptedCameraController>();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroOutsidePlayerCameraAnimation");
        
        yield return new WaitForSeconds(3.0f);
        _scriptedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(33.0f);

        cameraController.FadeOut(1.0f);
        yield return new WaitForSeconds(1.0f);
        cameraController.TurnOff();

        _scriptedEventsController.SkipWidget.DisableSkipButton();

        // These two events are started before OnEventFinished is raised. SkipEvent starts the same
        // two events but raises no callback.
        _scriptedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
        _scriptedEventsController.StartEventById("PlayerCameraInsideAircraftEvent");

        if (OnEventFinished != null)
        {
            OnEventFinished();
        }
    }

    public override void SkipEvent()
    {
        if (_eventCoroutine != null)
        {   
            StopCoroutine(_eventCoroutine);
            var cameraController = GetComponentInChildren<ScriptedCameraController>();
            cameraController.TurnOff();
            _scriptedEventsController.SkipWidget.DisableSkipButton();
            _scriptedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
            _scriptedEventsController.StartEventById("PlayerCameraInsideAircraftEvent");
        }
    }
}
