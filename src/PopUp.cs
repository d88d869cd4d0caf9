using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// On every popup prefab (tag "PopUp"). The rewarded video before a revive belongs to the ad
/// service and is not shown here.
/// </summary>
public class PopUp : MonoBehaviour
{
    public Text MessageText;

    public void OnButtonPress(string button)
    {
        switch (button)
        {
            case "BackButton":
            case "No":
            case "Ok":
                Destroy(gameObject);
                break;
            case "Yes":
                if (name.Contains("Quit"))
                {
                    Application.Quit();
                }
                else if (name.Contains("Enjoying"))
                {
                    UserPrefs.hasRated = true;
                    UserPrefs.Save();
                    Application.OpenURL(Constants.ANDROID_RATEUS_LINK);
                    Destroy(gameObject);
                }
                break;
            case "Revive":
                // The popup is for the last leader, whom the camera still follows.
                Camera.main.GetComponent<SmoothFollow>().target.parent.GetComponent<Controller>().AliveAfterWatchVideo();
                Destroy(gameObject);
                break;
            case "Restart":
                SingletonForScripts<GameManager>.Instance.ResetGamePlay();
                Destroy(gameObject);
                break;
        }
    }

    public void InappPurchaseText(int gems)
    {
        MessageText.text = gems + " " + Constants.Inapp_Currency;
    }
}
