using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayerCameraInsideAircraftEvent : ScriptedSceneEvent
{
    private Coroutine _eventCoroutine;
    
    public override void StartEvent()
    {
        _scritedEventsController.CurrentMainEvent = this;
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        _scritedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
        var cameraController = GetComponentInChildren<ScriptedCameraController>();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroPlayerCameraInsideAircraftAnimation");

        yield return new WaitForSeconds(3.0f);
        _scritedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(57f);

        cameraController.FadeOut(2.0f);
        yield return new WaitForSeconds(3.0f);
        cameraController.TurnOff();

        _scritedEventsController.SkipWidget.DisableSkipButton();

        if (OnEventFinished != null)
        {
            OnEventFinished();
        }

        _scritedEventsController.StartEventById("PlayerCameraInsideAircraftDayEvent");

    }

    public override void SkipEvent()
    {
        if (_eventCoroutine != null)
        {   
            StopCoroutine(_eventCoroutine);
            var cameraController = GetComponentInChildren<ScriptedCameraController>();
            cameraController.TurnOff();
            _scritedEventsController.SkipWidget.DisableSkipButton();
            _scritedEventsController.StartEventById("PlayerCameraInsideAircraftDayEvent");
        }
    }
}
