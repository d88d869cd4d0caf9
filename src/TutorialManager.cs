using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first offline run's tutorial (tag "TutorialManager"): shows the current step's text, and
/// Next on the completion text finishes it.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public Text TutorialText;

    void Start()
    {
        if (UserPrefs.IsTutorialFinished || GameManager.currentMode != GameManager.GameMode.OFFLINE)
            gameObject.SetActive(false);
        else
            TutorialText.text = Constants.TutorialString[UserPrefs.CurrentTutorialNumber];
    }

    public void NextState()
    {
        if (UserPrefs.CurrentTutorialNumber >= 9)
        {
            UserPrefs.IsTutorialFinished = true;
            UserPrefs.Save();
            gameObject.SetActive(false);
            GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().InvokeMenuTutorial();
            return;
        }
        UserPrefs.CurrentTutorialNumber++;
        UserPrefs.Save();
        TutorialText.text = Constants.TutorialString[UserPrefs.CurrentTutorialNumber];
    }
}
