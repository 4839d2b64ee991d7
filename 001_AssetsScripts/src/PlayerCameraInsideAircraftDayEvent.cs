/*
 * Plays the daytime camera shot inside the aircraft that ends the intro, then starts a new game.
 * StartEvent turns on the day light, registers this event as the controller's current main event
 * and runs a timed sequence. SkipEvent cuts that sequence short and also starts a new game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UiHelpScripts;

public class PlayerCameraInsideAircraftDayEvent : ScriptedSceneEvent
{
    public Light DayLight;
    public AudioSource BrokenEnginesAudio;

    private Coroutine _eventCoroutine;
    
    public override void StartEvent()
    {
        DayLight.enabled = true;
        _scriptedEventsController.CurrentMainEvent = this;
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        var cameraController = GetComponentInChildren<ScriptedCameraController>();

        BrokenEnginesAudio.Play();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroDayFlightPlayerCameraInsideAircraftAnimation");

        // Timeline from the start: skipping is allowed at 3 s, a brief fade-out and fade-in happen
        // at 8.5 s, the final fade and text come at 10.7 s, and the event ends at 16.7 s.
        yield return new WaitForSeconds(3.0f);
        _scriptedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(5.5f);

        cameraController.FadeOut(0.2f);
        yield return new WaitForSeconds(0.2f);
        cameraController.FadeIn(0.1f);
        yield return new WaitForSeconds(2.0f); 
        cameraController.FadeOut(0.5f);
        FindObjectOfType<FullScreenTextController>().ShowText("OCEAN IS HOME", 2.0f, 3.0f, 1.0f);

        yield return new WaitForSeconds(6.0f);
        _scriptedEventsController.SkipWidget.DisableSkipButton();

        // OnEventFinished is raised only on the normal path; SkipEvent does not raise it.
        if (OnEventFinished != null)
        {
            OnEventFinished();
        }

        FindObjectOfType<GameManager>().DataManager.SaveLoadManager.StartNewGame();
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
            FindObjectOfType<GameManager>().DataManager.SaveLoadManager.StartNewGame();
        }
    }
}
