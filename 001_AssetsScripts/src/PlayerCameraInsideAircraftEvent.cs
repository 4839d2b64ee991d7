/*
 * Runs the camera shot inside the aircraft, then hands over to the day shot. It starts the player
 * plane's takeoff event and fades the camera in while its animation plays. Skipping is allowed
 * from 3 s, the fade-out starts at 60 s over 2 s, and the camera turns off at 63 s before
 * PlayerCameraInsideAircraftDayEvent starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayerCameraInsideAircraftEvent : ScriptedSceneEvent
{
    private Coroutine _eventCoroutine;
    
    public override void StartEvent()
    {
        _scriptedEventsController.CurrentMainEvent = this;
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        _scriptedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
        var cameraController = GetComponentInChildren<ScriptedCameraController>();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroPlayerCameraInsideAircraftAnimation");

        yield return new WaitForSeconds(3.0f);
        _scriptedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(57f);

        cameraController.FadeOut(2.0f);
        yield return new WaitForSeconds(3.0f);
        cameraController.TurnOff();

        _scriptedEventsController.SkipWidget.DisableSkipButton();

        // The finished callback fires before the day event starts. A skip goes straight to the day
        // event without raising the callback.
        if (OnEventFinished != null)
        {
            OnEventFinished();
        }

        _scriptedEventsController.StartEventById("PlayerCameraInsideAircraftDayEvent");

    }

    public override void SkipEvent()
    {
        // _eventCoroutine is set only by StartEvent, so a skip before the start does nothing.
        if (_eventCoroutine != null)
        {   
            StopCoroutine(_eventCoroutine);
            var cameraController = GetComponentInChildren<ScriptedCameraController>();
            cameraController.TurnOff();
            _scriptedEventsController.SkipWidget.DisableSkipButton();
            _scriptedEventsController.StartEventById("PlayerCameraInsideAircraftDayEvent");
        }
    }
}
