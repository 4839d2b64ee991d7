/*
 * Swings a door about its local Y axis by tweening an open share between 0 and 1. The share is
 * applied on top of the rotation the door had at Awake.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A jet's right door, swung about its hinge between closed and OpenAngle.
/// </summary>
public class RightDoorController : MonoBehaviour
{
    public float OpenAngle = 90f;

    private Quaternion _closedRotation;
    private float _openShare;

    void Awake()
    {
        _closedRotation = transform.localRotation;
    }

    public void Open(float time)
    {
        SwingTo(1f, time);
    }

    public void Close(float time)
    {
        SwingTo(0f, time);
    }

    private void SwingTo(float openShare, float time)
    {
        // The tween starts from the current share, so a half-open door given Close(2) takes the
        // full 2 seconds to close.
        DOTween.To(() => _openShare, SetOpenShare, openShare, time);
    }

    private void SetOpenShare(float openShare)
    {
        _openShare = openShare;
        // With OpenAngle 90, a share of 0.5 turns the door 45 degrees from its closed pose.
        transform.localRotation = _closedRotation * Quaternion.Euler(0f, OpenAngle * openShare, 0f);
    }
}
