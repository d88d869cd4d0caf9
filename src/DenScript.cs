using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A den (tag "DenArea", named DenArea1 to DenArea4). Ownership is kept in
/// Constants.DenCaptured[n - 1] and saved with UserPrefs.
/// </summary>
public class DenScript : MonoBehaviour
{
    public bool OwnDen;

    int Index
    {
        get { return int.Parse(name.Substring("DenArea".Length)) - 1; }
    }

    void Start()
    {
        Call_At_Start();
    }

    public void Call_At_Start()
    {
        OwnDen = Constants.DenCaptured[Index];
    }

    public void saveRecord()
    {
        Constants.DenCaptured[Index] = OwnDen;
        UserPrefs.Save();
    }

    public void DisplayStats()
    {
        LevelManager levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
        levelManager.DenStats.SetActive(true);
        levelManager.DenStats.GetComponentInChildren<Text>().text = "Food : " + UserPrefs.StoredFood + "/" + Constants.StorageCapacity + "\nClan : " + UserPrefs.ActiveClanMembers;
    }
}
