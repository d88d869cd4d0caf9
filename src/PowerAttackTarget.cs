using UnityEngine;

/// <summary>
/// A power attack mark on the HUD; it follows the body point of the target named by inSidePlacement,
/// or the target itself when it has no such point.
/// </summary>
public class PowerAttackTarget : MonoBehaviour
{
    public string inSidePlacement;
    public GameObject Target;

    void Update()
    {
        if (!Target)
            return;
        Transform point = Target.transform.FindChild(inSidePlacement);
        if (point == null)
            point = Target.transform;
        transform.position = Camera.main.WorldToScreenPoint(point.position);
    }
}
