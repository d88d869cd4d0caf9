/*
 * Plays the game through a text command interface, one xUnit fact per feature, on top of the World
 * base class. Each test puts any starting values into PlayerPrefs or UserPrefs and starts a run
 * with Play or Host.Start. It then drives input with Do commands such as press, axis, key, send,
 * load and wait, and checks objects found by tag or name, the prefs, Time.timeScale and
 * Application's recorded requests. Waits advance game time, so every timed assertion hangs on the
 * amounts given to wait. Some tests call Play again to start a second run that reads what the
 * first one saved.
 */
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
        // The interstitial is checked only through a line written to the console, so Console.Out
        // is swapped for a StringWriter; the finally block puts the original writer back even when
        // an assertion fails.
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
            // The loading screen must be up straight after the load command and gone once 0.2
            // seconds of game time have passed and the new scene is in place.
            Assert.Equal("loading GamePlayOffline (wait to finish)", Do("load 2"));
            Assert.NotNull(GameObject.FindWithTag("LoadingUi"));
            Do("wait 0.2");
            Assert.Equal("GamePlayOffline", Application.loadedLevelName);
            Assert.Null(GameObject.FindWithTag("LoadingUi"));
            Do("load 1");
            Assert.Contains("interstitial shown", log.ToString());
            Do("wait 0.2");
            Assert.Equal("GamePlay", Application.loadedLevelName);
            Do("load 0");
            Do("wait 0.1");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Contains("Wolf1", PlayerPrefs.GetString("Units"));
            // After three scene loads exactly one untagged object named GameManager may remain, so
            // a load must not add a second copy.
            Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "GameManager");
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
        // Both axes at 1 for one second: the wolf must have covered more than 3 units, turned to a
        // heading of 60 to 80 degrees, set the Walk blend to exactly 0.5, and started both the run
        // sound and the RunEffect clone under it.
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
        // Pressing Sprint must make WalkSpeed equal to SprintSpeed and put the pressed sprite on
        // the button before the wolf even moves.
        Assert.Equal(wolf.SprintSpeed, wolf.WalkSpeed);
        Assert.Equal("sprint-p", Find("Sprint").GetComponent<Image>().sprite.name);
        Do("axis Vertical 1");
        Do("wait 1");
        // A second of sprinting must widen the main camera's view past 70 degrees and use some
        // stamina.
        Assert.True(Camera.main.fieldOfView > 70);
        Assert.True(stats.getCurrentStamina() < stats.MaxStamina);
        // Draining all but 0.1 stamina lets half a second more of sprinting reach zero, which must
        // end the sprint and bring back the sprint-up sprite.
        stats.DescreaseInSpeedStamina(stats.getCurrentStamina() - 0.1f);
        Do("wait 0.5");
        Assert.False(wolf.GetComponent<PlayerCollisionSystem>().isSprint);
        Assert.Equal("sprint-up", Find("Sprint").GetComponent<Image>().sprite.name);
        // Standing still for a second afterwards must win back more than 0.5 stamina.
        Do("axis Vertical 0");
        Do("wait 1");
        Assert.True(stats.getCurrentStamina() > 0.5f);
    }

    [Fact]
    public void Job04_SneakToggles()
    {
        Controller wolf = Play();
        // Each press of Sneak flips the sneak flag on the collision system.
        Do("press Sneak");
        Assert.True(wolf.GetComponent<PlayerCollisionSystem>().isSneak);
        Do("press Sneak");
        Assert.False(wolf.GetComponent<PlayerCollisionSystem>().isSneak);
    }

    [Fact]
    public void Job05_AttackHurtsKillsAndLeavesMeat()
    {
        Controller wolf = Play();
        // At (0, 12) the wolf is in bite reach of the deer, which starts at 10 health, so one bite
        // leaving 8 takes 2.
        Teleport(wolf, 0, 12);
        Charactor deer = Find("Deer").GetComponent<Charactor>();
        Do("press Attack");
        Assert.Equal(8, deer.getHealth());
        // The bite must also hand the deer to the partner Luna's behavior tree as its EnemyTarget.
        Assert.Same(deer.gameObject, Find("Luna").GetComponent<BehaviorTree>().GetVariable("EnemyTarget"));
        KillAnimal(wolf);
        Assert.Equal(Constants.XpKillAnimal, XP);
        Assert.Equal("Meat", deer.tag);
        Assert.Contains("Death", deer.GetComponent<Animator>().triggers);
        // At (7, 12) the rival is in reach; its health and death flag are read back from the text
        // of the show command.
        Teleport(wolf, 7, 12);
        Do("press Attack");
        Assert.Contains("health = 18", Do("show Rival"));
        Assert.Contains("IsDeath = False", Do("show Rival"));
    }

    [Fact]
    public void Job06_PounceHitsWithFourTimesTheDexterityBonus()
    {
        // Dexterity 5 is put in both UserPrefs and PlayerPrefs before the run starts.
        UserPrefs.dexterity = 5;
        PlayerPrefs.SetInt("dexterity", 5);
        Controller wolf = Play();
        Teleport(wolf, 0, 12);
        Do("press JumpAttack");
        Charactor deer = Find("Deer").GetComponent<Charactor>();
        // The pounce does no harm at once: health is still 10 after the press and, half a second
        // later, has dropped by PlayerMakeDamage plus 4, the bonus for dexterity 5.
        Assert.Equal(10, deer.getHealth());
        Do("wait 0.5");
        Assert.Equal(10 - (Constants.PlayerMakeDamage + 4), deer.getHealth());
    }

    [Fact]
    public void Job07_PowerAttackMarksSlowsAndLands()
    {
        // One PowerAttack charge; the press must mark three targets, use the charge up to 0 and
        // disable the button.
        PlayerPrefs.SetInt("PowerAttack", 1);
        Controller wolf = Play();
        Teleport(wolf, 0, 12);
        Do("press PowerAttack");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Target").Length);
        Assert.Equal(0, UserPrefs.PowerAttack);
        Assert.False(Find("PowerAttack").GetComponent<Button>().interactable);
        Do("wait 0.3");
        // After 0.3 seconds the status line shows the slow motion at time scale 0.01.
        Assert.StartsWith("scene GamePlayOffline, mode OFFLINE, state MAINMENU, time scale 0.01", Do("status"));
        // Six seconds later time runs at 1 again, the wolf has landed at (0, 0, 14), the marks are
        // gone and a further press reports the attack as locked.
        Do("wait 6");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, 14), wolf.transform.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Target"));
        Assert.Equal("press PowerAttack: PowerAttack is locked", "press PowerAttack: " + Do("press PowerAttack"));
    }

    [Fact]
    public void Job08_ElectricAttackMarksDashesAndKills()
    {
        // Two charges: the first press marks three targets, the second takes the marks away, and
        // the third marks again; only a tap on a mark spends a charge, so the count goes 2, 1, 0.
        PlayerPrefs.SetInt("ElectricAttack", 2);
        Controller wolf = Play();
        Do("press ElectricAttack");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Target").Length);
        Do("press ElectricAttack");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Target"));
        Do("press ElectricAttack");
        ElectricAttakMarkTarget mark = GameObject.FindWithTag("Target").GetComponent<ElectricAttakMarkTarget>();
        Charactor target = mark.Target.GetComponent<Charactor>();
        Do("send Target OnTap");
        Assert.Equal(1, UserPrefs.ElectricAttack);
        // Eight seconds after the tap the target is dead, the wolf has dashed to within 9 units of
        // it and time runs at 1 again.
        Do("wait 8");
        Assert.True(target.IsDeath);
        Assert.True(Vector3.Distance(wolf.transform.position, target.transform.position) < 9);
        Assert.Equal(1, Time.timeScale);
        Do("press ElectricAttack");
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Target"));
        Do("send Target OnTap");
        Assert.Equal(0, UserPrefs.ElectricAttack);
        Assert.False(Find("ElectricAttack").GetComponent<Button>().interactable);
        // A target under a turned parent is reached where it stands.
        wolf = Play();
        // With the herd at x 30 turned 180 degrees, the target's local coordinates differ from its
        // world ones, so a dash aimed at the local values would end far from it and fail the
        // 9-unit check.
        GameObject herd = new GameObject("Herd");
        herd.transform.position = new Vector3(30, 0, 0);
        herd.transform.rotation = Quaternion.Euler(0, 180, 0);
        // The target is picked by its world position (0, 0, 14) before it is put under the herd.
        target = Engine.Objects.First(g => g.transform.position == new Vector3(0, 0, 14)).GetComponent<Charactor>();
        target.transform.parent = herd.transform;
        Do("press ElectricAttack");
        GameObject.FindGameObjectsWithTag("Target").Select(g => g.GetComponent<ElectricAttakMarkTarget>()).First(m => m.Target == target.transform).OnTap();
        Do("wait 8");
        Assert.True(target.IsDeath);
        Assert.True(Vector3.Distance(wolf.transform.position, target.transform.position) < 9);
    }

    [Fact]
    public void Job09_EatFillsHungerAndUsesUpTheMeat()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        Charactor deer = KillAnimal(wolf);
        // Hunger starts at 50; eating for about 1.6 seconds must raise it to between 58.9 and 59,
        // use up the carcass and add 25 XP on top of the kill.
        stats.CurrentHunger = 50;
        Assert.True(Shown("Eat"));
        Do("press Eat");
        Do("wait 0.6");
        // Partway through eating, the fill bar on the Eat button stands between 0.2 and 0.9.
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
        Charactor deer = KillAnimal(wolf);
        // Storing the carcass adds one to StoredFood, removes the meat and hides the Store button.
        Do("press Store");
        Do("wait 0.1");
        Assert.Equal(1, UserPrefs.StoredFood);
        Assert.False(deer);
        Assert.False(Shown("Store"));
        // With storage already at capacity, a second store leaves the count at capacity, yet no
        // object tagged Meat remains.
        KillAnimal(wolf, -4, 17);
        UserPrefs.StoredFood = Constants.StorageCapacity;
        Do("press Store");
        Assert.Equal(Constants.StorageCapacity, UserPrefs.StoredFood);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Meat"));
    }

    [Fact]
    public void Job11_GrabCarriesAndDropsTheMeat()
    {
        Controller wolf = Play();
        Charactor deer = KillAnimal(wolf);
        // The first Grab parents the carcass to the wolf's DragPoint and makes it kinematic; the
        // second drops it with no parent.
        Do("press Grab");
        Assert.Same(wolf.DragPoint.transform, deer.transform.parent);
        Assert.True(deer.GetComponent<Rigidbody>().isKinematic);
        Do("press Grab");
        Assert.Null(deer.transform.parent);
        // Grabbing again and then storing must not leave the grab stuck to the stored carcass: the
        // next kill can still be grabbed.
        Do("press Grab");
        Do("press Store");
        Charactor next = KillAnimal(wolf, -4, 17);
        Do("press Grab");
        Assert.Same(wolf.DragPoint.transform, next.transform.parent);
    }

    [Fact]
    public void Job12_DrinkQuenchesThirstAndCountsTheQuest()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        // Thirst starts at 40; at (0, 8) a second of drinking must raise it to between 48.9 and
        // 49.
        stats.CurrentThirst = 40;
        Teleport(wolf, 0, 8);
        Do("press Drink");
        Do("wait 1");
        Assert.InRange(stats.CurrentThirst, 48.9f, 49);
        // The drink earns 25 XP plus the small quest prize and moves QuestIndex from 0 to 1.
        Assert.Equal(25 + Constants.SmallQuestCompletePrize, XP);
        Assert.Equal(1, PlayerPrefs.GetInt("QuestIndex"));
    }

    [Fact]
    public void Job13_PeeMarksTheDen()
    {
        Controller wolf = Play();
        // At (0, 24) the wolf stands in DenArea1, whose capture is saved under DenCaptured0.
        Teleport(wolf, 0, 24);
        Do("press Pee");
        Assert.True(Get<DenScript>("DenArea1").OwnDen);
        Assert.Equal(1, PlayerPrefs.GetInt("DenCaptured0"));
        Assert.Contains("Food : 0/19", Find("DenStats").GetComponentInChildren<Text>().text);
        // The XP for marking arrives only after the 2.5-second wait, and the Sleep button is
        // offered once the den is owned.
        Do("wait 2.5");
        Assert.Equal(Constants.XpMarkArea, XP);
        Assert.True(Shown("Sleep"));
    }

    [Fact]
    public void Job14_SleepTravelsInTimeAndWakes()
    {
        // Starting at 350 XP, the mark and sleep rewards must carry the wolf past the first
        // threshold, 500, to level 1.
        PlayerPrefs.SetFloat("CurrentLevelXP", 350);
        Controller wolf = Play();
        MarkDen(wolf);
        float before = Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime;
        Do("press Sleep");
        // Sleeping hides the in-game HUD until the wolf wakes; after 2.1 seconds Luna gets the
        // Sleep trigger too.
        Assert.False(GameObject.FindWithTag("InGameHud"));
        Do("wait 2.1");
        Assert.Contains("Sleep", Find("Luna").GetComponent<Animator>().triggers);
        Do("wait 7");
        // startTime is a fraction of a day (Job22 uses 20/24 for 8 pm), so more than 0.05 means
        // the night skipped over 1.2 hours.
        Assert.True(Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime - before > 0.05f);
        Assert.Equal(350 + Constants.XpMarkArea + Constants.XpSleep, XP);
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.True(wolf.isWakeUp);
        Assert.True(GameObject.FindWithTag("InGameHud"));
    }

    [Fact]
    public void Job15_MateMakesOneCub()
    {
        // QuestIndex 2 and 400 XP: mating at (-3, -1) must finish that quest, moving QuestIndex to
        // 3, and push the XP past 500 to level 1.
        PlayerPrefs.SetInt("QuestIndex", 2);
        PlayerPrefs.SetFloat("CurrentLevelXP", 400);
        Controller wolf = Play();
        Teleport(wolf, -3, -1);
        Assert.True(Shown("Mate"));
        Do("press Mate");
        Assert.Single(GameObject.FindGameObjectsWithTag("Cub"));
        Assert.True(UserPrefs.hasCub);
        Assert.Equal(3, PlayerPrefs.GetInt("QuestIndex"));
        Assert.Equal(1, UserPrefs.CurrentLevel);
        // The HUD is hidden for the mating scene and back after 3.1 seconds, with Luna's behavior
        // tree running again.
        Assert.False(GameObject.FindWithTag("InGameHud"));
        Do("wait 3.1");
        Assert.True(GameObject.FindWithTag("InGameHud"));
        Assert.True(Find("Luna").GetComponent<BehaviorTree>().enabled);
        // A second Mate must not make a second cub.
        Do("press Mate");
        Assert.Single(GameObject.FindGameObjectsWithTag("Cub"));
    }

    [Fact]
    public void Job16_JoinClanNamesAndSavesThePartnerUpToTheLimit()
    {
        Controller wolf = Play();
        GameObject rival = Find("Rival");
        // With four active clan members the join is refused with a popup and the rival keeps the
        // Enemy tag.
        UserPrefs.ActiveClanMembers = 4;
        Teleport(wolf, 5, 14);
        Do("press JoinClan");
        Assert.Equal("Clan reached it's limit", Find("Popup").GetComponentInChildren<Text>().text);
        Assert.Equal("Enemy", rival.tag);
        UserPrefs.ActiveClanMembers = 0;
        // Moving far away and back brings the wolf into the rival's range anew, so JoinClan is
        // offered once the limit is lifted.
        Teleport(wolf, 40, 40);
        Teleport(wolf, 5, 14);
        Assert.True(Shown("JoinClan"));
        Do("press JoinClan");
        Assert.Equal("PlayerPartner", rival.tag);
        Assert.Equal(1, UserPrefs.ActiveClanMembers);
        Assert.Contains(rival.name, Constants.Lion_Names);
        // A successful join renames the rival from Lion_Names, tags it PlayerPartner, counts it
        // and writes its DataKey into the saved Units string.
        Assert.Contains(rival.GetComponent<Controller>().DataKey, PlayerPrefs.GetString("Units"));
        Do("wait 0.2");
        Assert.NotNull(rival.GetComponent<PlayerStatsSystem>().PlayerStatsHandler);
        Assert.False(Shown("JoinClan"));
        // The join is saved with its counts; the next run's rival, once killed, can't join.
        Play();
        // The new run reads back one active member and one saved member stat; the new scene's
        // rival at (7, 14), once killed, becomes Meat and is not offered for joining.
        Assert.Equal(1, UserPrefs.ActiveClanMembers);
        Assert.Single(UserPrefs.ClanMemberStat);
        rival = KillAnimal(Host.Player(), 7, 14).gameObject;
        Assert.False(Shown("JoinClan"));
        Assert.Equal("Meat", rival.tag);
    }

    [Fact]
    public void Job17_RoarCallsFarPartnersAndHoldsTheWolf()
    {
        Controller wolf = Play();
        Teleport(wolf, 0, 30);
        Do("press Roar");
        // Roaring at z 30 brings Luna, who is further away, to (0, 2, 25), 5 units behind the wolf
        // and 2 up.
        Assert.Equal(new Vector3(0, 2, 25), Find("Luna").transform.position);
        Assert.True(wolf.GetComponent<AudioSource>().isPlaying);
        Do("axis Vertical 1");
        // The roar holds the wolf for a time: with forward held, z is still 30 after 2.5 seconds
        // and grows only in the next second.
        Do("wait 2.5");
        Assert.Equal(30, wolf.transform.position.z);
        Do("wait 1");
        Assert.True(wolf.transform.position.z > 30);
    }

    [Fact]
    public void Job18_IdleWolfRestsAndMovingWakesIt()
    {
        Controller wolf = Play();
        // Killed from the edge of bite reach, the deer never touches the wolf's trigger.
        KillAnimal(wolf, 0, 14, 3.1f);
        Teleport(wolf, 40, 40);
        // After 10.2 seconds of standing still the wolf rests with Rest as its last trigger; 0.2
        // seconds of forward input wake it.
        Do("wait 10.2");
        Assert.True(wolf.isResting);
        Assert.Equal("Rest", wolf.GetComponent<Animator>().triggers.Last());
        Do("axis Vertical 1");
        Do("wait 0.2");
        Assert.False(wolf.isResting);
    }

    [Fact]
    public void Job19_HurtDeathLeadAndRevive()
    {
        Controller wolf = Play();
        Do("send Wolf gethit 5");
        // The wolf has 20 health, so a hit of 5 leaves 15 and a health bar of 15 / 20 = 0.75.
        Assert.Equal(15, wolf.getHealth());
        Assert.Equal(0.75f, wolf.PlayerHealth.HealthBar.fillAmount);
        Do("send Wolf gethit 15");
        // A death takes the Player tag off the wolf and passes it to Luna; SetPlayerAlive brings
        // the wolf back as a PlayerPartner.
        Assert.Equal("deadPlayer", wolf.tag);
        Assert.Equal("Player", Find("Luna").tag);
        Do("send deadPlayer SetPlayerAlive");
        Assert.False(wolf.IsDeath);
        Assert.Equal("PlayerPartner", wolf.tag);

        wolf = Play();
        Controller luna = Get<Controller>("Luna");
        // When Luna dies, control comes back to the wolf as the only Player within 4.1 seconds and
        // no popup opens.
        Do("send Luna gethit 20");
        Do("wait 4.1");
        Assert.Same(wolf.gameObject, GameObject.FindGameObjectsWithTag("Player").Single());
        Assert.Empty(GameObject.FindGameObjectsWithTag("PopUp"));
        Do("send Wolf gethit 20");
        // When the wolf dies, no popup is up at 3.9 seconds; after 4.1 seconds and a back press,
        // the one on top is Revive.
        Do("wait 3.9");
        Assert.Empty(GameObject.FindGameObjectsWithTag("PopUp"));
        Do("wait 0.2");
        Do("key Escape");
        Assert.Equal("Revive(Clone)", GameObject.FindWithTag("PopUp").name);
        Do("send PopUp OnButtonPress Revive");
        // Revive gives the wolf its full 20 health and the Player tag, while Luna stays dead.
        Assert.False(wolf.IsDeath);
        Assert.True(luna.IsDeath);
        Assert.Equal(20, wolf.getHealth());
        Assert.Same(wolf.gameObject, GameObject.FindWithTag("Player"));

        Do("send Wolf gethit 20");
        Do("wait 4.1");
        // Restart keeps the wolf for 4.9 seconds and removes it by 5.2, reloading the GamePlay
        // scene.
        Do("send PopUp OnButtonPress Restart");
        Do("wait 4.9");
        Assert.True(wolf);
        Do("wait 0.3");
        Assert.False(wolf);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void Job20_XpLevelsUpAndGrowsTheCub()
    {
        Controller wolf = Play();
        Do("send LevelManager IncreaseInXp 40");
        // A gain of 40 shows a floating Xp +40 text and, from 0 XP, the bar reads 40/500.
        Assert.Equal("Xp +40", Find("GetPoints(Clone)").GetComponentInChildren<Text>().text);
        Assert.Equal("XP : 40/500", Get<LevelManager>("LevelManager").XpText.text);
        // 1040 passes 500, 850 and 1000: three level-ups, and the next gain still counts.
        Do("send LevelManager GivePoints");
        Assert.Equal(3, UserPrefs.CurrentLevel);
        // The level text shows CurrentLevel plus one, so level 3 reads Lvl 4, and each of the
        // three level-ups raised health by less than the one before: 20 + 10 + 8 + 6 = 44.
        Assert.Equal("Lvl 4", Find("Level").GetComponentInChildren<Text>().text);
        Assert.Equal(6, UserPrefs.Gems);
        Assert.Equal(20 + 10 + 8 + 6, wolf.getHealth());
        Do("send LevelManager IncreaseInXp 40");
        // The further gain of 40 lands on top of the 1040, giving 1080 against the next threshold
        // of 1600.
        Assert.Equal("XP : 1080/1600", Get<LevelManager>("LevelManager").XpText.text);
        Assert.NotNull(GameObject.Find("LevelUpEffect(Clone)"));
        Assert.Equal("LevelUp(Clone)", GameObject.FindWithTag("PopUp").name);
        // Ok is pressed once a second until the Enjoying popup is up; the bound of ten rounds
        // keeps a missing popup from looping forever.
        for (int i = 0; i < 10 && !GameObject.Find("Enjoying(Clone)"); i++)
        {
            Do("send PopUp OnButtonPress Ok");
            Do("wait 1");
        }
        Assert.Equal("Enjoying(Clone)", GameObject.FindWithTag("PopUp").name);
        // Yes on Enjoying sets hasRated and opens the Android rate link.
        Do("send PopUp OnButtonPress Yes");
        Assert.True(UserPrefs.hasRated);
        Assert.Equal(Constants.ANDROID_RATEUS_LINK, Application.openedURL);

        PlayerPrefs.SetInt("hasCub", 1);
        PlayerPrefs.SetInt("CurrentLevel", 5);
        PlayerPrefs.SetFloat("CurrentLevelXP", 3500);
        // A run with a cub at level 5 and 3500 XP: one GivePoints must grow the cub, giving one
        // PlayerPartner with a name from Lion_Names and health of 24.
        wolf = Play(settle: 0.14f);
        Assert.Null(wolf.PlayerHealth);
        Do("send LevelManager GivePoints");
        Assert.Equal(20 + 4, wolf.getHealth());
        Assert.True(UserPrefs.isGrownCubUp);
        Assert.Single(GameObject.FindGameObjectsWithTag("PlayerPartner"), g => Constants.Lion_Names.Contains(g.name));
        Do("send LevelManager ActiveLioness");
        // ActiveLioness must then bring in a female partner clone.
        Assert.NotNull(GameObject.Find("WolfFemalePartner(Clone)"));
        // The grown wolf is saved at once and comes back in the next run.
        Play();
        Assert.Single(GameObject.FindGameObjectsWithTag("PlayerPartner"), g => Constants.Lion_Names.Contains(g.name));
        // The final level's threshold levels up no more.
        PlayerPrefs.SetInt("CurrentLevel", 19);
        PlayerPrefs.SetFloat("CurrentLevelXP", 499500);
        Play();
        Do("send LevelManager GivePoints");
        Do("wait 0.1");
        Assert.Equal(19, UserPrefs.CurrentLevel);
        Assert.Equal("Lvl 20", Find("Level").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Job21_SavedClanComesBackNextLevel()
    {
        Controller wolf = Play();
        GameObject rival = Find("Rival");
        Teleport(wolf, 5, 14);
        Do("press JoinClan");
        string name = rival.name;
        Teleport(wolf, 0, 24);
        // After joining and moving to (0, 24), SaveAllData and a load must bring back the wolf at
        // that position and the partner under its new name with the PlayerPartner tag, along with
        // Luna.
        Do("send GameManager SaveAllData");
        Do("load 2");
        Do("wait 0.2");
        Assert.Equal(new Vector3(0, 0, 24), Host.Player().transform.position);
        Assert.Equal("PlayerPartner", GameObject.Find(name).tag);
        Assert.NotNull(GameObject.Find("Luna"));
    }

    [Fact]
    public void Job22_NightVisionOnlyAtNight()
    {
        Play();
        DemoAdvancedNightVision vision = SingletonForScripts<EffectReferance>.Instance.NightVision.GetComponent<DemoAdvancedNightVision>();
        Assert.False(Shown("NightVision"));
        // 20/24 of a day is 8 pm; 0.1 seconds lets the game notice it before NightVision is
        // pressed.
        Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime = 20 / 24f;
        Do("wait 0.1");
        Do("press NightVision");
        Assert.True(vision.enabled);
        // Each press flips the vision effect; it is left on and the clock moved to 8 am, which
        // must hide the button and turn the effect off.
        Do("press NightVision");
        Assert.False(vision.enabled);
        Do("press NightVision");
        Get<UniStormMobileWeatherSystem_C>("UniStorm").startTime = 8 / 24f;
        Do("wait 0.1");
        Assert.False(Shown("NightVision"));
        Assert.False(vision.enabled);
        // EffectReferance shows and hides an effect by its name, here the DustStorm object.
        Do("send EffectReferance ShowEffect DustStorm");
        Assert.True(Find("DustStorm").activeSelf);
        Do("send EffectReferance HideEffect DustStorm");
        Assert.False(Find("DustStorm").activeSelf);
    }

    [Fact]
    public void Job23_MapPlacesBlipsAndScrollsToThePlayer()
    {
        // Only DenCaptured1 is set, which must give homeBlip1 the home-selected sprite and leave
        // homeBlip2 plain.
        PlayerPrefs.SetInt("DenCaptured1", 1);
        Play();
        UnityEngine.Object.Instantiate(Resources.Load(Constants.Cub), new Vector3(100, 0, 0), Quaternion.identity);
        Do("send MapPanel SetActive True");
        Do("wait 0.1");
        LevelMap map = Get<LevelMap>("MapPanel");
        // The map is 1024 units across for 2000 world units: the player at the origin sits at the
        // centre (512, 512), and the cub at x 100 at 512 + 100 / 2000 × 1024 = 563.2.
        Assert.Equal(new Vector3(512, 512, 0), map.PlayerBlip.localPosition);
        Assert.Equal(400 / 2000f * 1024, map.stagBlip.localPosition.x, 3);
        Assert.Equal(563.2f, map.CubBlip.localPosition.x, 2);
        Assert.Equal("home-selected", map.homeBlip1.GetComponent<Image>().sprite.name);
        Assert.Equal("home", map.homeBlip2.GetComponent<Image>().sprite.name);
        // With the player blip centred, the map scrolls to 0.5 vertically.
        Assert.Equal(0.5f, Get<ScrollRect>("MapPanel").verticalNormalizedPosition);

        Play(online: true);
        Do("send MapPanel SetActive True");
        // Online, opening the map adds one PlayerBlip and closing it removes it.
        Assert.Single(GameObject.FindGameObjectsWithTag("PlayerBlip"));
        Do("send MapPanel SetActive False");
        Assert.Empty(GameObject.FindGameObjectsWithTag("PlayerBlip"));
    }

    [Fact]
    public void Job24_BackKeyClosesOpensAndQuits()
    {
        Play();
        // In the scene, a back press opens the Quit popup and a second one closes it.
        Do("key Escape");
        Assert.Equal("Quit(Clone)", GameObject.FindWithTag("PopUp").name);
        Do("key Escape");
        Assert.Null(GameObject.FindWithTag("PopUp"));
        // A back press right after a load command must open no popup.
        Do("load 2");
        Do("key Escape");
        Assert.Null(GameObject.FindWithTag("LoadingUi"));
        Assert.Null(GameObject.FindWithTag("PopUp"));
        Do("wait 0.2");
        // In the new scene, Yes on the Quit popup records the quit request.
        Do("key Escape");
        Do("send PopUp OnButtonPress Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Job25_DenViewFollowsTheCubAndClanMealPlays()
    {
        Controller wolf = Play();
        GameObject cub = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(Constants.Cub), new Vector3(5, 0, 5), Quaternion.identity);
        // The den view points the main camera's SmoothFollow at the cub; closing it points it back
        // at the wolf's FollowTarget child.
        Do("send LevelManager CubDenView 0");
        Assert.Same(cub.transform, Camera.main.GetComponent<SmoothFollow>().target);
        Do("press CloseDenView");
        Assert.Same(wolf.transform.FindChild("FollowTarget"), Camera.main.GetComponent<SmoothFollow>().target);
        // The clan meal spawns the rib cage meat, hides the HUD and hands the wolf to its AI for 7
        // seconds, after which HUD, control and a disabled behavior tree must be back.
        Do("send LevelManager EatClanAnimation");
        Assert.NotNull(GameObject.Find("RibCage_Meat(Clone)"));
        Assert.False(GameObject.FindWithTag("InGameHud"));
        Assert.True(wolf.isAIActive);
        Do("wait 7");
        Assert.True(GameObject.FindWithTag("InGameHud"));
        Assert.False(wolf.isAIActive);
        Assert.False(wolf.GetComponent<BehaviorTree>().enabled);
    }

    [Fact]
    public void Job26_TutorialStepsAndFinish()
    {
        Play(tutorialDone: false);
        Assert.Contains("step 0: Use joystick to walk", Host.Status());
        // Step 0 is walking: 0.1 seconds of forward input moves the tutorial to step 1, and Sprint
        // to step 2.
        Do("axis Vertical 1");
        Do("wait 0.1");
        Do("axis Vertical 0");
        Assert.Equal(1, UserPrefs.CurrentTutorialNumber);
        Do("press Sprint");
        Assert.Equal(2, UserPrefs.CurrentTutorialNumber);
        // Jumping to step 9 lets one NextState finish the tutorial, save IsTutorialFinished,
        // remove the manager and, within 10 seconds, show MenuTutorial.
        UserPrefs.CurrentTutorialNumber = 9;
        Do("send TutorialManager NextState");
        Assert.True(UserPrefs.IsTutorialFinished);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTutorialFinished"));
        Assert.Null(GameObject.FindWithTag("TutorialManager"));
        Do("wait 10");
        Assert.True(Find("MenuTutorial").activeSelf);
    }

    [Fact]
    public void Job27_QuestCompletesWithPrize()
    {
        // Quest 1 is hunting two deer: the first kill saves progress 1, the second at (-4, 17)
        // pays both kills and the big prize and moves QuestIndex to 2.
        PlayerPrefs.SetInt("QuestIndex", 1);
        Controller wolf = Play();
        KillAnimal(wolf);
        Assert.Equal(1, PlayerPrefs.GetInt("QuestProgress"));
        KillAnimal(wolf, -4, 17);
        Assert.Equal(2 * Constants.XpKillAnimal + Constants.BigQuestCompletePrize, XP);
        Assert.Equal("Hunt two deer", Find("Quest Complete(Clone)").GetComponent<PopUp>().MessageText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("QuestIndex"));
    }

    [Fact]
    public void Job28_PurchaseCallbackAddsGemsOnlyWhenPaid()
    {
        Play();
        // The send command's purchase adds no gems; the direct call with success true does.
        Do("send GameManager PurchaseCompleted " + Constants.PACKAGE_3 + " true data signature");
        Assert.Equal(0, UserPrefs.Gems);
        SingletonForScripts<GameManager>.Instance.PurchaseCompleted(Constants.PACKAGE_3, true, "data", "signature");
        Assert.Equal(Constants.PACKAGE_3_GEMS_AMOUNT, UserPrefs.Gems);
        // A paid purchase of PACKAGE_3 adds its gems, consumes it through GoogleIAB and shows 80
        // Gems; an unpaid one adds nothing.
        Assert.Contains(Constants.PACKAGE_3, Prime31.GoogleIAB.consumed);
        Assert.Equal("80 Gems", GameObject.FindWithTag("PopUp").GetComponent<PopUp>().MessageText.text);
        SingletonForScripts<GameManager>.Instance.PurchaseCompleted(Constants.PACKAGE_1, false, "data", "signature");
        Assert.Equal(Constants.PACKAGE_3_GEMS_AMOUNT, UserPrefs.Gems);
    }

    [Fact]
    public void Job29_WeatherClockRuns()
    {
        Play();
        // The weather clock starts at noon and 60 seconds of game time move it one hour on.
        Assert.Equal(12, Get<UniStormMobileWeatherSystem_C>("UniStorm").Hour);
        Do("wait 60");
        Assert.Equal(13, Get<UniStormMobileWeatherSystem_C>("UniStorm").Hour);
    }

    [Fact]
    public void Job30_OnlineKillIsAnnouncedOnceAndGoesThroughRpcs()
    {
        Controller wolf = Play(online: true);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.True(GameObject.FindWithTag("InGameHud"));
        // Online, only the local wolf gets a RunEffect, the remote one does not.
        Assert.NotNull(wolf.transform.FindChild("RunEffect(Clone)"));
        Assert.Null(Find("Remote").transform.FindChild("RunEffect(Clone)"));
        Text message = Find("PlayerList").GetComponent<PlayersInfo>().MessageText;
        // Deer A is bitten to 2, deer B dies of an electric attack, then A of one bite: each kill counts once.
        Teleport(wolf, 0, 12);
        // Four bites spaced 0.2 seconds apart take the deer from 10 to 2 at 2 each.
        for (int i = 0; i < 4; i++)
        {
            Do("key Space");
            Do("wait 0.2");
        }
        Charactor deer = Find("Deer").GetComponent<Charactor>();
        Assert.Equal(2, deer.getHealth());
        Do("press ElectricAttack");
        // The mark on the target standing at x -4 is tapped, which is deer B.
        GameObject.FindGameObjectsWithTag("Target").Select(g => g.GetComponent<ElectricAttakMarkTarget>()).First(m => m.Target.position.x == -4).OnTap();
        Do("wait 8");
        Assert.Equal("Player1 killed Deer", message.text);
        Assert.Equal(Constants.XpKillAnimal, XP);
        Teleport(wolf, 0, 12);
        Do("key Space");
        // One more bite kills deer A; the XP shows its kill counted once more, not twice.
        Do("wait 1.1");
        Assert.Equal(2 * Constants.XpKillAnimal, XP);
        Do("press Eat");
        Do("wait 1.5");
        Assert.False(deer);
        Assert.Equal(2 * Constants.XpKillAnimal + 25, XP);
        // The rival wolf takes online bites as any animal.
        Charactor rival = KillAnimal(wolf, 7, 14);
        Assert.Equal("Meat", rival.tag);
        Assert.Equal("Player1 killed Rival", message.text);
        Assert.Equal(3 * Constants.XpKillAnimal + 25, XP);
    }
}
