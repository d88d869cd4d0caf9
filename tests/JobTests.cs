using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using BehaviorDesigner.Runtime;
using AdvancedNightVision;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the example's start and commands.</summary>
public class JobTests : World
{
    [Fact]
    public void Job01_StartsInMainMenuAndLoadsLevels()
    {
        PlayerPrefs.SetInt("Gems", 7);
        PlayerPrefs.SetInt("IsTutorialFinished", 1);
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Host.Start(false);
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Equal(GameManager.GameState.MAINMENU, SingletonForScripts<GameManager>.Instance.GetCurrentGameState());
            Assert.Equal(7, UserPrefs.Gems);
            Assert.True(Find("MenuBG").GetComponent<AudioSource>().isPlaying);
            SingletonForScripts<GameManager>.Instance.OnHomeButtonPress(2);
            Assert.NotNull(GameObject.FindWithTag("LoadingUi"));
            Engine.Step();
            Assert.Equal("GamePlayOffline", Application.loadedLevelName);
            Do("wait 0.1");
            Assert.Equal("loaded GamePlay", Do("load 1"));
            Assert.Contains("interstitial shown", log.ToString());
            Do("wait 0.1");
            Assert.Equal("loaded MainMenu", Do("load 0"));
            Assert.Contains("Wolf1", PlayerPrefs.GetString("Units"));
            Assert.Single(GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "GameManager"));
        }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void Job02_WalksTurnsAndBlendsTheWalk()
    {
        Controller wolf = Play();
        Do("axis Vertical 1");
        Do("axis Horizontal 1");
        Do("wait 1");
        Assert.True(wolf.transform.position.magnitude > 3);
        Assert.InRange(wolf.transform.eulerAngles.y, 60, 80);
        Assert.Equal(0.5f, wolf.GetComponent<Animator>().GetFloat("Walk"));
        Assert.True(Find("Run").GetComponent<AudioSource>().isPlaying);
        Assert.True(wolf.transform.FindChild("RunEffect(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void Job03_SprintDrainsStaminaAndEndsAtZero()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        Do("press Sprint");
        Assert.Equal(wolf.SprintSpeed, wolf.WalkSpeed);
        Assert.Equal("sprint-p", Find("Sprint").GetComponent<Image>().sprite.name);
        Do("axis Vertical 1");
        Do("wait 1");
        Assert.True(Camera.main.fieldOfView > 70);
        Assert.True(stats.getCurrentStamina() < stats.MaxStamina);
        stats.DescreaseInSpeedStamina(stats.getCurrentStamina() - 0.1f);
        Do("wait 0.5");
        Assert.False(wolf.GetComponent<PlayerCollisionSystem>().isSprint);
        Assert.Equal("sprint-up", Find("Sprint").GetComponent<Image>().sprite.name);
        Do("axis Vertical 0");
        Do("wait 1");
        Assert.True(stats.getCurrentStamina() > 0.5f);
    }

    [Fact]
    public void Job04_SneakToggles()
    {
        Controller wolf = Play();
        Do("press Sneak");
        Assert.True(wolf.GetComponent<PlayerCollisionSystem>().isSneak);
        Do("press Sneak");
        Assert.False(wolf.GetComponent<PlayerCollisionSystem>().isSneak);
    }

    [Fact]
    public void Job05_AttackHurtsKillsAndLeavesMeat()
    {
        Controller wolf = Play();
        Teleport(wolf, 0, 12);
        Charactor deer = Find("Deer").GetComponent<Charactor>();
        Do("press Attack");
        Assert.Equal(8, deer.getHealth());
        Assert.Same(deer.gameObject, Find("Luna").GetComponent<BehaviorTree>().GetVariable("EnemyTarget"));
        KillDeer(wolf);
        Assert.Equal(Constants.XpKillAnimal, XP);
        Assert.Equal("Meat", deer.tag);
        Assert.Contains("Death", deer.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void Job06_PounceHitsWithFourTimesTheDexterityBonus()
    {
        UserPrefs.dexterity = 5;
        PlayerPrefs.SetInt("dexterity", 5);
        Controller wolf = Play();
        Teleport(wolf, 0, 12);
        Do("press JumpAttack");
        Charactor deer = Find("Deer").GetComponent<Charactor>();
        Assert.Equal(10, deer.getHealth());
        Do("wait 0.5");
        Assert.Equal(10 - (Constants.PlayerMakeDamage + 4), deer.getHealth());
    }

    [Fact]
    public void Job07_PowerAttackMarksSlowsAndLands()
    {
        PlayerPrefs.SetInt("PowerAttack", 1);
        Controller wolf = Play();
        Teleport(wolf, 0, 12);
        Do("press PowerAttack");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Target").Length);
        Assert.Equal(0, UserPrefs.PowerAttack);
        Assert.False(Find("PowerAttack").GetComponent<Button>().interactable);
        Do("wait 0.3");
        Assert.Equal(0.01f, Time.timeScale);
        Do("wait 6");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, 14), wolf.transform.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Target"));
        Assert.Equal("press PowerAttack: PowerAttack is locked", "press PowerAttack: " + Do("press PowerAttack"));
    }

    [Fact]
    public void Job08_ElectricAttackMarksDashesAndKills()
    {
        PlayerPrefs.SetInt("ElectricAttack", 1);
        Controller wolf = Play();
        Do("press ElectricAttack");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Target").Length);
        Do("press ElectricAttack");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Target"));
        Do("press ElectricAttack");
        ElectricAttakMarkTarget mark = GameObject.FindWithTag("Target").GetComponent<ElectricAttakMarkTarget>();
        Charactor target = mark.Target.GetComponent<Charactor>();
        Do("send Target OnTap");
        Assert.Equal(0, UserPrefs.ElectricAttack);
        Assert.False(Find("ElectricAttack").GetComponent<Button>().interactable);
        Do("wait 8");
        Assert.True(target.IsDeath);
        Assert.True(Vector3.Distance(wolf.transform.position, target.transform.position) < 9);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job09_EatFillsHungerAndUsesUpTheMeat()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        Charactor deer = KillDeer(wolf);
        stats.CurrentHunger = 50;
        Assert.True(Shown("Eat"));
        Do("press Eat");
        Do("wait 0.6");
        Assert.InRange(Find("Eat").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount, 0.2f, 0.9f);
        Do("wait 1");
        Assert.False(deer);
        Assert.InRange(stats.CurrentHunger, 58.9f, 59);
        Assert.Equal(Constants.XpKillAnimal + 25, XP);
    }

    [Fact]
    public void Job10_StoreKeepsTheMeatUpToCapacity()
    {
        Controller wolf = Play();
        Charactor deer = KillDeer(wolf);
        Do("press Store");
        Do("wait 0.1");
        Assert.Equal(1, UserPrefs.StoredFood);
        Assert.False(deer);
        Assert.False(Shown("Store"));
    }

    [Fact]
    public void Job11_GrabCarriesAndDropsTheMeat()
    {
        Controller wolf = Play();
        Charactor deer = KillDeer(wolf);
        Do("press Grab");
        Assert.Same(wolf.DragPoint.transform, deer.transform.parent);
        Assert.True(deer.GetComponent<Rigidbody>().isKinematic);
        Do("press Grab");
        Assert.Null(deer.transform.parent);
    }

    [Fact]
    public void Job12_DrinkQuenchesThirstAndCountsTheQuest()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        stats.CurrentThirst = 40;
        Teleport(wolf, 0, 8);
        Do("press Drink");
        Do("wait 1");
        Assert.InRange(stats.CurrentThirst, 48.9f, 49);
        Assert.Equal(25 + Constants.SmallQuestCompletePrize, XP);
        Assert.Equal(1, PlayerPrefs.GetInt("QuestIndex"));
    }

    [Fact]
    public void Job13_PeeMarksTheDen()
    {
        Controller wolf = Play();
        Teleport(wolf, 0, 24);
        Do("press Pee");
        Assert.True(Get<DenScript>("DenArea1").OwnDen);
        Assert.Equal(1, PlayerPrefs.GetInt("DenCaptured0"));
        Assert.Contains("Food : 0/19", Find("DenStats").GetComponentInChildren<Text>().text);
        Do("wait 2.5");
        Assert.Equal(Constants.XpMarkArea, XP);
        Assert.True(Shown("Sleep"));
    }

    [Fact]
    public void Job14_SleepTravelsInTimeAndWakes()
    {
        Controller wolf = Play();
        Teleport(wolf, 0, 24);
        Do("press Pee");
        Do("wait 2.5");
        float before = Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime;
        Do("press Sleep");
        Assert.False(GameObject.FindWithTag("InGameHud"));
        Do("wait 2.1");
        Assert.Contains("Sleep", Find("Luna").GetComponent<Animator>().triggers);
        Do("wait 7");
        Assert.True(Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime - before > 0.05f);
        Assert.Equal(Constants.XpMarkArea + Constants.XpSleep, XP);
        Assert.True(GameObject.FindWithTag("InGameHud"));
    }

    [Fact]
    public void Job15_MateMakesOneCub()
    {
        PlayerPrefs.SetInt("QuestIndex", 2);
        Controller wolf = Play();
        Teleport(wolf, -3, -1);
        Assert.True(Shown("Mate"));
        Do("press Mate");
        Assert.Single(GameObject.FindGameObjectsWithTag("Cub"));
        Assert.True(UserPrefs.hasCub);
        Assert.Equal(3, PlayerPrefs.GetInt("QuestIndex"));
        Assert.False(GameObject.FindWithTag("InGameHud"));
        Do("wait 3.1");
        Assert.True(GameObject.FindWithTag("InGameHud"));
        Assert.True(Find("Luna").GetComponent<BehaviorTree>().enabled);
        Do("press Mate");
        Assert.Single(GameObject.FindGameObjectsWithTag("Cub"));
    }

    [Fact]
    public void Job16_JoinClanNamesAndSavesThePartnerUpToTheLimit()
    {
        Controller wolf = Play();
        GameObject rival = Find("Rival");
        UserPrefs.ActiveClanMembers = 4;
        Teleport(wolf, 5, 14);
        Do("press JoinClan");
        Assert.Equal("Clan reached it's limit", Find("Popup").GetComponentInChildren<Text>().text);
        Assert.Equal("Enemy", rival.tag);
        UserPrefs.ActiveClanMembers = 0;
        Teleport(wolf, 40, 40);
        Teleport(wolf, 5, 14);
        Assert.True(Shown("JoinClan"));
        Do("press JoinClan");
        Assert.Equal("PlayerPartner", rival.tag);
        Assert.Contains(rival.name, Constants.Lion_Names);
        Assert.Contains(rival.GetComponent<Controller>().DataKey, PlayerPrefs.GetString("Units"));
        Do("wait 0.2");
        Assert.NotNull(rival.GetComponent<PlayerStatsSystem>().PlayerStatsHandler);
        Assert.False(Shown("JoinClan"));
    }
}
