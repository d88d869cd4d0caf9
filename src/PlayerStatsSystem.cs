using UnityEngine;

/// <summary>
/// A clan wolf's stamina, hunger and thirst, and its stats panel in the HUD. Hunger and thirst fall
/// by the level's rate in Constants per minute of game time.
/// </summary>
public class PlayerStatsSystem : MonoBehaviour
{
    public float MaxStamina = 10;
    public float CurrentHunger;
    public float MaxHunger = 100;
    public float CurrentThirst;
    public float MaxThirst = 100;
    public bool isHungry;
    public bool isActivePlayer;
    public PlayerHealthSystem PlayerStatsHandler;
    float stamina;

    public void Awake()
    {
        stamina = MaxStamina;
        CurrentHunger = MaxHunger;
        CurrentThirst = MaxThirst;
        isHungry = false;
    }

    // The panel is made when the stats come on, so a wolf that joins the clan (enabled by AddToClan
    // or JoinClanAgain) has it before Controller's setHelathForAll runs. Enemies keep theirs off.
    void OnEnable()
    {
        if (PlayerStatsHandler || GetComponent<Controller>().IsEnemy)
            return;
        GameObject panel = (GameObject)Instantiate(Resources.Load(Constants.PlayerUIImage));
        panel.transform.parent = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance(Constants.PlayerStatsArea).transform;
        PlayerStatsHandler = panel.GetComponent<PlayerHealthSystem>();
    }

    void Update()
    {
        CurrentThirst = Mathf.Clamp(CurrentThirst - Constants.ThirstDescreaseLevel[UserPrefs.CurrentLevel] * Time.deltaTime / 60f, 0, MaxThirst);
        if (CurrentHunger > 0)
        {
            CurrentHunger -= Constants.HungerDescreaseLevel[UserPrefs.CurrentLevel] * Time.deltaTime / 60f;
            if (CurrentHunger <= 0)
            {
                CurrentHunger = 0;
                isHungry = true;
                if (isActivePlayer)
                    Instantiate(Resources.Load(Constants.PlayerIsHungryPopUp));
            }
        }
    }

    public float getCurrentStamina()
    {
        return stamina;
    }

    public void DescreaseInSpeedStamina(float value)
    {
        stamina = Mathf.Clamp(stamina - value, 0, MaxStamina);
    }

    public void IncreaseInSpeedStamina(float value)
    {
        stamina = Mathf.Clamp(stamina + value, 0, MaxStamina);
    }

    public void IncreaseInHunger(float value)
    {
        CurrentHunger = Mathf.Clamp(CurrentHunger + value, 0, MaxHunger);
    }

    public void IncreaseInThirst(float value)
    {
        CurrentThirst = Mathf.Clamp(CurrentThirst + value, 0, MaxThirst);
    }

    /// <summary>
    /// The panel of the wolf tagged "Player" goes first in the stats area.
    /// </summary>
    public void setActivePlayerAtTop()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player && player.GetComponent<PlayerStatsSystem>().PlayerStatsHandler)
            player.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.transform.SetAsFirstSibling();
    }
}
