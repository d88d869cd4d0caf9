using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online player list (object "PlayerList").
/// </summary>
public class PlayersInfo : MonoBehaviour
{
    public Text MessageText;

    public void KillMessage(string name)
    {
        MessageText.text = Constants.userName + " killed " + name;
    }
}
