using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerCameraOutsideTerminalEvent : ScriptedSceneEvent
{
    private Coroutine _eventCoroutine;
   
    public override void StartEvent()
    {
        _scritedEventsController.CurrentMainEvent = this;
        _eventCoroutine = StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        _scritedEventsController.StartEventById("PreparePlayerPlaneEvent");
        _scritedEventsController.StartEventById("PreparePlayerDayPlaneEvent");

        var cameraController = GetComponentInChildren<ScriptedCameraController>();
        cameraController.TurnOn();
        cameraController.FadeIn(1.0f);

        GetComponent<Animation>().Play("AirportIntroOutsidePlayerCameraAnimation");
        
        yield return new WaitForSeconds(3.0f);
        _scritedEventsController.SkipWidget.EnableSkipButton();
        yield return new WaitForSeconds(33.0f);

        cameraController.FadeOut(1.0f);
        yield return new WaitForSeconds(1.0f);
        cameraController.TurnOff();

        _scritedEventsController.SkipWidget.DisableSkipButton();

        _scritedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
        _scritedEventsController.StartEventById("PlayerCameraInsideAircraftEvent");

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
            _scritedEventsController.SkipWidget.DisableSkipButton();
            _scritedEventsController.StartEventById("StartTakeoffPlayerPlaneEvent");
            _scritedEventsController.StartEventById("PlayerCameraInsideAircraftEvent");
        }
    }
}
