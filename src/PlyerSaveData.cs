using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps each clan wolf's record in PlayerPrefs as "key|name|gender|(x, y, z)|tint", the form
/// Controller.SetData reads, and brings the clan back once a level starts.
/// </summary>
public class PlyerSaveData : MonoBehaviour
{
    bool prideSet;

    static List<string> Keys()
    {
        string keys = PlayerPrefs.GetString("Units");
        return keys == "" ? new List<string>() : new List<string>(keys.Split(';'));
    }

    public void SaveUnit(string key, string name, string gender, Vector3 position, string hexTint)
    {
        List<string> keys = Keys();
        if (!keys.Contains(key))
            keys.Add(key);
        PlayerPrefs.SetString("Units", string.Join(";", keys.ToArray()));
        PlayerPrefs.SetString("Unit_" + key, key + "|" + name + "|" + gender + "|" + position + "|" + hexTint);
        PlayerPrefs.Save();
    }

    public void RemoveUnit(string key)
    {
        List<string> keys = Keys();
        keys.Remove(key);
        PlayerPrefs.SetString("Units", string.Join(";", keys.ToArray()));
        PlayerPrefs.DeleteKey("Unit_" + key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Offline, once a level: each saved unit goes onto the wolf that has its DataKey, or onto a new
    /// partner of its gender.
    /// </summary>
    public void SetPride()
    {
        if (prideSet || GameManager.currentMode != GameManager.GameMode.OFFLINE)
            return;
        prideSet = true;
        List<Controller> wolves = new List<Controller>();
        foreach (GameObject wolf in GameObject.FindGameObjectsWithTag("Player"))
            wolves.Add(wolf.GetComponent<Controller>());
        foreach (GameObject wolf in GameObject.FindGameObjectsWithTag("PlayerPartner"))
            wolves.Add(wolf.GetComponent<Controller>());
        foreach (string key in Keys())
        {
            string data = PlayerPrefs.GetString("Unit_" + key);
            Controller unit = wolves.Find(w => w.DataKey == key);
            if (unit == null)
            {
                string prefab = data.Split('|')[2] == "F" ? Constants.LionessPartner : Constants.LionPartner;
                unit = ((GameObject)Instantiate(Resources.Load(prefab))).GetComponent<Controller>();
            }
            unit.Data = data;
            unit.SetData();
        }
    }
}
