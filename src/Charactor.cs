using UnityEngine;

/// <summary>
/// Base of every animal: health, death and the carcass it leaves. Controller's targets, rival
/// wolves included, are read through this class. The Call...Rpc forms reach every copy through
/// the PhotonView.
/// </summary>
public class Charactor : MonoBehaviour
{
    public bool IsDeath;
    public Animator CharactorAnimator;
    float health;

    public void PlayAnimation(string name)
    {
        if (!CharactorAnimator)
            CharactorAnimator = GetComponent<Animator>();
        CharactorAnimator.SetTrigger(name);
    }

    public void setHealth(float value)
    {
        health = value;
    }

    public float getHealth()
    {
        return health;
    }

    public void gethit(float amount)
    {
        if (IsDeath)
            return;
        setHealth(getHealth() - amount);
        if (getHealth() <= 0)
            Die();
    }

    public void QuickDeath()
    {
        setHealth(0);
        Die();
    }

    void Die()
    {
        bool isBoss = gameObject.tag == "EnemyBoss";
        IsDeath = true;
        PlayAnimation("Death");
        Invoke("BecomeMeat", 1f);
        // Online, the killer's Controller gives the XP and reports the kill.
        if (GameManager.currentMode != GameManager.GameMode.OFFLINE)
            return;
        GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().IncreaseInXp(isBoss ? Constants.XpKillLargeAnimal : Constants.XpKillAnimal);
        QuestKillDataSend();
        if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 3)
            GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
    }

    // The carcass turns to meat once the death animation has played; until then the killer still
    // sees a dead target rather than meat.
    void BecomeMeat()
    {
        gameObject.tag = "Meat";
    }

    public void EatObject()
    {
        Destroy(gameObject);
    }

    void StoreObject()
    {
        Destroy(gameObject);
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
    }

    public void JoinClan()
    {
        GetComponent<Controller>().AddToClan();
    }

    public void QuestKillDataSend()
    {
        SingletonForScripts<QuestManager>.Instance.TaskQuestCheck(gameObject.name);
    }

    public void CallGetHitRpc(float amount)
    {
        GetComponent<PhotonView>().RPC("gethit", PhotonTargets.All, amount);
    }

    public void CallQuickDeathRpc()
    {
        GetComponent<PhotonView>().RPC("QuickDeath", PhotonTargets.All);
    }

    public void CallEatObjectRpc()
    {
        GetComponent<PhotonView>().RPC("EatObject", PhotonTargets.All);
    }

    public void CallStoreObjectRpc()
    {
        GetComponent<PhotonView>().RPC("StoreObject", PhotonTargets.All);
    }
}
