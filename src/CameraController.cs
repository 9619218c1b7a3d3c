using UnityEngine;

/// <summary>
/// The board camera.
/// </summary>
public class CameraController : MonoBehaviour
{
    // set after the camera is moved, so panning takes its new place
    public bool forcePanningUpdate;
}
