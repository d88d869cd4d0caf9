using UnityEngine;
using UnityStandardAssets.Utility;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// On the main camera: while enabled, a drag across the touch panel (the "Mouse X" axis) turns the
/// camera around the player.
/// </summary>
public class TouchCamera : MonoBehaviour
{
    void Update()
    {
        GetComponent<SmoothFollow>().RotationY += CrossPlatformInputManager.GetAxis("Mouse X") * 90 * Time.deltaTime;
    }
}
