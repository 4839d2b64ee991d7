using DG.Tweening;
using UnityEngine;

/// <summary>
/// A jet of the intro cut-scene: its engines, lights, right door and landing gear.
/// </summary>
public class JetAirplaneController : MonoBehaviour
{
    private const float ChassisRetractTime = 4f;
    private const float RightDoorCloseTime = 2f;

    public EnginesController EnginesController;
    public LightController LightController;
    public RightDoorController RightDoorController;
    public Transform Chassis;
    public float ChassisRetractHeight = 1.5f;

    private Vector3 _chassisDownPosition;

    void Awake()
    {
        _chassisDownPosition = Chassis.localPosition;
    }

    public void ChassisInstantDown()
    {
        Chassis.localPosition = _chassisDownPosition;
        Chassis.gameObject.SetActive(true);
    }

    /// <summary>
    /// The gear folds up into the body and is hidden once in.
    /// </summary>
    public void ChassisUp()
    {
        Chassis.DOLocalMove(Chassis.localPosition + Vector3.up * ChassisRetractHeight, ChassisRetractTime)
            .OnComplete(() => Chassis.gameObject.SetActive(false));
    }

    public void CloseRightDoor()
    {
        RightDoorController.Close(RightDoorCloseTime);
    }
}
