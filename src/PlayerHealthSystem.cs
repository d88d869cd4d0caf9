using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A wolf's stats panel; its bar shows the health left.
/// </summary>
public class PlayerHealthSystem : MonoBehaviour
{
    public Image HealthBar;

    public void setHealth(float current, float max)
    {
        HealthBar.fillAmount = current / max;
    }
}
