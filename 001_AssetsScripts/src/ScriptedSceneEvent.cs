using System;
using UnityEngine;

/// <summary>
/// One step of a scripted cut-scene. Its id is its class name, by which the events controller
/// starts it.
/// </summary>
public abstract class ScriptedSceneEvent : MonoBehaviour
{
    public Action OnEventFinished;

    protected ScriptedEventsController _scriptedEventsController;

    public string EventId
    {
        get { return GetType().Name; }
    }

    public void Init(ScriptedEventsController scriptedEventsController)
    {
        _scriptedEventsController = scriptedEventsController;
    }

    public abstract void StartEvent();

    /// <summary>
    /// Background events run to their end; main events override this to cut to the next one.
    /// </summary>
    public virtual void SkipEvent()
    {
    }
}
