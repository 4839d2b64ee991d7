/*
 * Runs the camera shot inside the terminal, then starts PlayerCameraOutsideTerminalEvent. The
 * camera fades in over 1 s, skipping is allowed from 3 s, the fade-out runs over 2 s from 27 s,
 * and the camera turns off at 30 s. Unlike the other camera events, it does not register itself as
 * the controller's current main event and raises no finished callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerCameraInsideTerminalEvent : ScriptedSceneEvent
{
    private Coroutine _eventCoroutine;

    public override void StartEvent()
    {
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        var cameraController = GetComponentInChildren<ScriptedCameraController>();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroInsidePlayerCameraAnimation");
        
        yield return new WaitForSeconds(3.0f);
        _scriptedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(24.0f);

        cameraController.FadeOut(2.0f);
        yield return new WaitForSeconds(3.0f);
        cameraController.TurnOff();

        _scriptedEventsController.SkipWidget.DisableSkipButton();
        _scriptedEventsController.StartEventById("PlayerCameraOutsideTerminalEvent");
    }

    public override void SkipEvent()
    {
        // A skip turns the camera off at once, with no fade, and starts the same next event.
        if (_eventCoroutine != null)
        {   
            StopCoroutine(_eventCoroutine);
            var cameraController = GetComponentInChildren<ScriptedCameraController>();
            cameraController.TurnOff();
            _scriptedEventsController.SkipWidget.DisableSkipButton();
            _scriptedEventsController.StartEventById("PlayerCameraOutsideTerminalEvent");
        }
    }
}
