/*
 * Implements the overlay interface with empty hooks and only holds serialized camera and curtain
 * references.
 */
using UnityEngine;

public class AchieveUIOverlayHandler : MonoBehaviour, IUIOverlay
{
    [SerializeField] Camera cam;
    [SerializeField] private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterUIOveray(object param)
    {
    }

    public void OnLeaveUIOveray()
    {
    }
}
