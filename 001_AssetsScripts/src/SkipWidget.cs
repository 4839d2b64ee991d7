using UnityEngine;

/// <summary>
/// The cut-scene's skip button: shown while the main event may be skipped.
/// </summary>
public class SkipWidget : MonoBehaviour
{
    public GameObject SkipButton;

    private ScriptedEventsController _eventsController;

    public void Init(ScriptedEventsController eventsController)
    {
        _eventsController = eventsController;
        UIEventListener.Get(SkipButton).onClick += OnSkipClicked;
    }

    public void EnableSkipButton()
    {
        SkipButton.SetActive(true);
    }

    public void DisableSkipButton()
    {
        SkipButton.SetActive(false);
    }

    private void OnSkipClicked(GameObject go)
    {
        DisableSkipButton();
        _eventsController.SkipCurrentEvent();
    }
}
