/*
 * Swaps departure-board signs on a timer. After 16 s the check-in sign is hidden. From 17 s the
 * other sign blinks twice, shown for 0.3 s each time with 1 s between, and it ends hidden.
 */
using UnityEngine;
using System.Collections;


public class DeparturesBoardIntroEvent : ScriptedSceneEvent
{
    public GameObject CheckinSign;
    public GameObject FakePlateSign;
    
    public override void StartEvent()
    {
        StartCoroutine(EventCoroutine());
    }

    private IEnumerator EventCoroutine()
    {
        yield return new WaitForSeconds(16);
        CheckinSign.SetActive(false);
        yield return new WaitForSeconds(1.0f);

        FakePlateSign.SetActive(true);
        yield return new WaitForSeconds(0.3f);    
        FakePlateSign.SetActive(false);
        yield return new WaitForSeconds(1.0f);    

        FakePlateSign.SetActive(true);
        yield return new WaitForSeconds(0.3f);    
        FakePlateSign.SetActive(false);
    }
}
