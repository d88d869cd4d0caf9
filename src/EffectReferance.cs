/*
 * Shows or hides scene effect objects chosen by a substring of their names, and switches a
 * DemoAdvancedNightVision component on and off, with IsActive holding the toggle state between
 * calls.
 */
using System;
using UnityEngine;
using AdvancedNightVision;

public class EffectReferance : SingletonForScripts<EffectReferance>
{
    public GameObject[] Effects;
    public GameObject NightVision;
    bool IsActive;
    public void HideEffect(string Value)
    {
        foreach (var item in Effects)
        {
            // Only the first object whose name contains Value changes; with Value "Fire",
            // "BigFire" matches and later matches are left alone.
            if (item.gameObject.name.Contains(Value))
            {
                item.gameObject.SetActive(false);
                return;
            }
        }
    }
    public void ShowEffect(string Value)
    {
        foreach (var item in Effects)
        {
            if (item.gameObject.name.Contains(Value))
            {
                item.gameObject.SetActive(true);
                return;
            }
        }
    }
    public void ActiveNightVision()
    {

        IsActive = !IsActive;

        if (IsActive)
            NightVision.GetComponent<DemoAdvancedNightVision>().enabled = true;

        if (!IsActive)
            NightVision.GetComponent<DemoAdvancedNightVision>().enabled = false;

    }

    public void SwitchOffNightVision()
    {
        if (NightVision.GetComponent<DemoAdvancedNightVision>().enabled)
        {
            // Clearing IsActive here makes the next ActiveNightVision call turn the component back
            // on.
            IsActive = false;
            NightVision.GetComponent<DemoAdvancedNightVision>().enabled = false;

        }

    }
}
