using UnityEngine;

/// <summary>
/// What the wolf touches. Only the active player's contacts are kept, and they show the HUD buttons
/// for what can be done there; leaving hides them again.
/// </summary>
public class PlayerCollisionSystem : MonoBehaviour
{
    public GameObject TargetObject;
    public bool canAttack;
    public bool ishitRagdoll;
    public bool isSprint;
    public bool isSneak;
    public bool isSwim;
    public bool canDrink;
    public bool canEat;
    public GameObject TargetEatObject;
    public GameObject MateObject;
    public GameObject ClanObject;
    public GameObject DenObject;

    void OnTriggerEnter(Collider other)
    {
        OnTriggerStay(other);
    }

    // Checked while touching too: a prey killed in reach turns to meat without a new contact.
    void OnTriggerStay(Collider other)
    {
        if (!GetComponent<PlayerStatsSystem>().isActivePlayer)
            return;
        GameObject obj = other.gameObject;
        UIReferenceManager ui = SingletonForScripts<UIReferenceManager>.Instance;
        if (obj.tag == "Water" && !canDrink)
        {
            canDrink = true;
            isSwim = true;
            ui.ShowButton("Drink");
        }
        else if (obj.tag == "Meat" && TargetEatObject != obj)
        {
            canEat = true;
            TargetEatObject = obj;
            ui.ShowButton("Eat");
            ui.ShowButton("Store");
            ui.ShowButton("Grab");
        }
        else if (obj.tag == "DenArea" && DenObject != obj)
        {
            DenObject = obj;
            ui.ShowButton(obj.GetComponent<DenScript>().OwnDen ? "Sleep" : "Pee");
        }
        else if (obj.tag == "PlayerPartner" && MateObject != obj && obj.GetComponent<Controller>().isFemale != GetComponent<Controller>().isFemale)
        {
            MateObject = obj;
            ui.ShowButton("Mate");
        }
        else if ((obj.tag == "PlayerPartnerUnJoined" || obj.tag == "Enemy" && obj.GetComponent<Controller>()) && ClanObject != obj)
        {
            ClanObject = obj;
            ui.ShowButton("JoinClan");
        }
    }

    // Meat that is eaten or stored is gone without a trigger exit, a wolf that dies can no longer
    // join, and a target that has turned to meat is no longer one.
    void Update()
    {
        if (canEat && !TargetEatObject)
            ForgetMeat();
        if (ClanObject && ClanObject.GetComponent<Charactor>().IsDeath)
            ForgetClan();
        if (TargetObject && TargetObject.tag == "Meat")
            TargetObject = null;
    }

    void ForgetClan()
    {
        ClanObject = null;
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
    }

    void ForgetMeat()
    {
        canEat = false;
        TargetEatObject = null;
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Grab");
    }

    void OnTriggerExit(Collider other)
    {
        if (!GetComponent<PlayerStatsSystem>().isActivePlayer)
            return;
        GameObject obj = other.gameObject;
        UIReferenceManager ui = SingletonForScripts<UIReferenceManager>.Instance;
        if (obj.tag == "Water")
        {
            canDrink = false;
            isSwim = false;
            ui.HideButton("Drink");
        }
        if (ReferenceEquals(obj, TargetObject))
            TargetObject = null;
        if (ReferenceEquals(obj, TargetEatObject))
            ForgetMeat();
        if (ReferenceEquals(obj, DenObject))
        {
            DenObject = null;
            ui.HideButton("Pee");
            ui.HideButton("Sleep");
        }
        if (ReferenceEquals(obj, MateObject))
        {
            MateObject = null;
            ui.HideButton("Mate");
        }
        if (ReferenceEquals(obj, ClanObject))
            ForgetClan();
    }
}
