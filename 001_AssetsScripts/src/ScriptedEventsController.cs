using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the cut-scene of its scene: finds every ScriptedSceneEvent, starts those of
/// StartEventIds (the first one is the main event the skip button skips) and starts the others
/// by id when an event asks for them.
/// </summary>
public class ScriptedEventsController : MonoBehaviour
{
    public SkipWidget SkipWidget;
    public string[] StartEventIds;

    private readonly Dictionary<string, ScriptedSceneEvent> _events = new Dictionary<string, ScriptedSceneEvent>();

    public ScriptedSceneEvent CurrentMainEvent { get; set; }

    void Start()
    {
        foreach (var sceneEvent in FindObjectsOfType<ScriptedSceneEvent>())
        {
            sceneEvent.Init(this);
            _events[sceneEvent.EventId] = sceneEvent;
        }

        SkipWidget.Init(this);
        SkipWidget.DisableSkipButton();

        CurrentMainEvent = _events[StartEventIds[0]];
        foreach (var eventId in StartEventIds)
        {
            StartEventById(eventId);
        }
    }

    public void StartEventById(string eventId)
    {
        _events[eventId].StartEvent();
    }

    public void SkipCurrentEvent()
    {
        if (CurrentMainEvent != null)
        {
            CurrentMainEvent.SkipEvent();
        }
    }
}
