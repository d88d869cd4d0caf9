using UnityEngine;

/// <summary>
/// Plain stand-in for the analytics service: each event is written to the log.
/// </summary>
public class GAManager : SingletonForScripts<GAManager>
{
    public void LogDesignEvent(string eventId)
    {
        Debug.Log("Analytics design event: " + eventId);
    }

    public void LogBusinessEvent(int amount, string currency, string itemId, string receipt, string signature)
    {
        Debug.Log("Analytics business event: " + itemId + " " + amount + " " + currency);
    }
}
