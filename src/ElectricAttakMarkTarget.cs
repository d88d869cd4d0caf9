using UnityEngine;

/// <summary>
/// An electric attack mark on the HUD; it follows its target, and tapping it sends the player at it.
/// </summary>
public class ElectricAttakMarkTarget : MonoBehaviour
{
    public Transform Target;

    void Update()
    {
        if (Target)
            transform.position = Camera.main.WorldToScreenPoint(Target.position);
    }

    public void OnTap()
    {
        GameObject.FindWithTag("Player").GetComponent<Controller>().ElectricAttackOnSelectedTarget(Target);
    }
}
