using UnityEngine;

/// <summary>
/// On the loading UI.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public void ExitMenu()
    {
        Destroy(gameObject);
    }
}
