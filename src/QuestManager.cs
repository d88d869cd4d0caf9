using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quests come from the text asset at Constants.QuestText, one a line: task, count, text. A reported
/// task that matches the current quest counts toward it; progress is kept in PlayerPrefs.
/// </summary>
public class QuestManager : SingletonForScripts<QuestManager>
{
    string[] quests;

    public void TaskQuestCheck(string task)
    {
        if (quests == null)
            quests = ((TextAsset)Resources.Load(Constants.QuestText)).text.Trim().Split('\n');
        int index = PlayerPrefs.GetInt("QuestIndex");
        if (index >= quests.Length)
            return;
        string[] quest = quests[index].Trim().Split(new char[] { ',' }, 3);
        if (quest[0] != task)
            return;
        int count = int.Parse(quest[1]);
        int progress = PlayerPrefs.GetInt("QuestProgress") + 1;
        if (progress < count)
        {
            PlayerPrefs.SetInt("QuestProgress", progress);
            PlayerPrefs.Save();
            return;
        }
        PlayerPrefs.SetInt("QuestProgress", 0);
        PlayerPrefs.SetInt("QuestIndex", index + 1);
        PlayerPrefs.Save();
        GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().IncreaseInXp(count == 1 ? Constants.SmallQuestCompletePrize : Constants.BigQuestCompletePrize);
        GameObject popup = (GameObject)Instantiate(Resources.Load(Constants.QuestComplete));
        popup.GetComponent<PopUp>().MessageText.text = quest[2];
    }
}
