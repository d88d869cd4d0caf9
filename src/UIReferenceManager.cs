/*
 * Reaches parts of the HUD by name through a depth-first search under Hud and shows, hides, locks,
 * unlocks or re-skins them. The search runs again on every call and nothing is cached. It walks
 * children whatever their active state, so parts stay reachable while Hud itself is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: its parts are found by name anywhere under the HUD root, shown or hidden even
/// while the root is hidden.
/// </summary>
public class UIReferenceManager : SingletonForScripts<UIReferenceManager>
{
    public GameObject Hud;
    public Sprite[] Sprites;

    public void HideHud()
    {
        Hud.SetActive(false);
    }

    public void ShowHud()
    {
        Hud.SetActive(true);
    }

    public GameObject GetButtonReferance(string name)
    {
        return FindPart(Hud.transform, name);
    }

    static GameObject FindPart(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            // A child's own subtree is searched before its later siblings, so if two parts share a
            // name, the one reached first in that order wins.
            GameObject found = parent.GetChild(i).name == name ? parent.GetChild(i).gameObject : FindPart(parent.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void ShowButton(string name)
    {
        // A name that matches nothing gives null here, and the call throws a
        // NullReferenceException.
        GetButtonReferance(name).SetActive(true);
    }

    public void HideButton(string name)
    {
        GetButtonReferance(name).SetActive(false);
    }

    public void LockButton(string name)
    {
        GetButtonReferance(name).GetComponent<Button>().interactable = false;
    }

    public void UnLockButton(string name)
    {
        GetButtonReferance(name).GetComponent<Button>().interactable = true;
    }

    public void ChnageSpriteTo(string button, string spriteName)
    {
        GetButtonReferance(button).GetComponent<Image>().sprite = System.Array.Find(Sprites, sprite => sprite.name == spriteName);
    }

    public void HideSpecificHud(string name)
    {
        HideButton(name);
    }

    public void ShowSpecificHud(string name)
    {
        ShowButton(name);
    }
}
