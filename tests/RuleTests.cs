/*
 * Runs each game rule through the World harness. A fact either calls UserPrefs.Load or Play, and
 * starts from the PlayerPrefs that World's constructor cleared. It then drives the game with
 * script lines through Do, or calls component methods directly. It checks the result in UserPrefs,
 * PlayerPrefs, scene objects or which buttons are shown. Facts that call Play more than once
 * restart the world, so any component reference taken before the restart must be fetched again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: saving, XP, stamina, quests, tutorial, dens, purchases.</summary>
public class RuleTests : World
{
    [Fact]
    public void UserPrefsSaveAndLoadKeepEverythingButSaveXpKeepsOnlyLevelAndXp()
    {
        // Loading from the emptied prefs first gives a new player's values, which the following
        // lines then overwrite.
        UserPrefs.Load();
        UserPrefs.Gems = 9;
        UserPrefs.dexterity = 6;
        UserPrefs.hasCub = true;
        UserPrefs.StoredFood = 3;
        Constants.DenCaptured[2] = true;
        UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false, true, true, "Akira7"));
        UserPrefs.Save();
        // Gems and the den flag are cleared after Save, so the next Load is the only way they can
        // come back as 9 and true.
        UserPrefs.Gems = 0;
        Constants.DenCaptured[2] = false;
        UserPrefs.Load();
        Assert.Equal(new object[] { 9, 6, true, 3, true }, new object[] { UserPrefs.Gems, UserPrefs.dexterity, UserPrefs.hasCub, UserPrefs.StoredFood, Constants.DenCaptured[2] });
        Assert.Equal("Akira7", UserPrefs.ClanMemberStat.Single().MemberID);
        Assert.True(UserPrefs.ClanMemberStat.Single().Flags[2]);

        // Gems is changed to 50 before saveXp, and the reload still finds 9. That shows saveXp
        // wrote level and XP but not Gems.
        UserPrefs.Gems = 50;
        UserPrefs.CurrentLevel = 3;
        UserPrefs.CurrentLevelXP = 1200;
        UserPrefs.saveXp();
        UserPrefs.Load();
        Assert.Equal(new object[] { 9, 3, 1200f }, new object[] { UserPrefs.Gems, UserPrefs.CurrentLevel, UserPrefs.CurrentLevelXP });
        // World's constructor clears PlayerPrefs but does not touch Constants.DenCaptured, so the
        // test puts the flag back itself.
        Constants.DenCaptured[2] = false;
    }

    [Fact]
    public void NewPlayerStartsWithNeutralStatsAndCharges()
    {
        UserPrefs.Load();
        // These are the values a load from empty prefs yields, before any save.
        Assert.Equal(new[] { 4, 4, 3, 3 }, new[] { UserPrefs.dexterity, UserPrefs.Agility, UserPrefs.ElectricAttack, UserPrefs.PowerAttack });
    }

    [Fact]
    public void SavedUnitsGoOntoTheirWolfOrANewPartnerOfTheirGender()
    {
        Play();
        PlyerSaveData save = Get<PlyerSaveData>("LevelManager");
        // Each unit is kept as one pipe-joined record of id, name, gender, position and colour
        // under "Unit_" plus the id, as the check on the next line but one spells out.
        save.SaveUnit("Xena1", "Xena", "F", new Vector3(5, 0, 5), "FF0000");
        save.SaveUnit("Luna1", "Luna", "F", new Vector3(-9, 0, -9), "FFFFFF");
        save.SaveUnit("Gone1", "Gone", "M", Vector3.zero, "FFFFFF");
        // Gone1 is saved and then removed, so it must not reappear after the reload.
        save.RemoveUnit("Gone1");
        Assert.Equal("Xena1|Xena|F|(5.0, 0.0, 5.0)|FF0000", PlayerPrefs.GetString("Unit_Xena1"));
        Do("load 2");
        // The short wait lets the reloaded level place the saved units.
        Do("wait 0.2");
        Controller xena = Get<Controller>("Xena");
        Assert.True(xena.isFemale);
        Assert.Equal(new Vector3(5, 0, 5), xena.transform.position);
        // The saved "FF0000" comes back as Color.red on the wolf's mesh material.
        Assert.Equal(Color.red, xena.transform.FindChild("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color);
        Assert.Equal(new Vector3(-9, 0, -9), Find("Luna").transform.position);
        // Luna already exists in the level. Her saved record moves that object rather than adding
        // a second one.
        Assert.Single(Engine.Objects, g => g.name == "Luna");
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Gone");
        // The two partners are the newly made Xena and the existing Luna; Gone adds none.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("PlayerPartner").Length);
    }

    [Fact]
    public void XpCountsOnlyAfterTheTutorialAndLevelsUpAtTheThreshold()
    {
        Play(tutorialDone: false);
        LevelManager level = Get<LevelManager>("LevelManager");
        level.IncreaseInXp(100);
        // With the tutorial unfinished, the 100 XP is dropped entirely.
        Assert.Equal(0, XP);

        Play();
        level = Get<LevelManager>("LevelManager");
        // At 499 XP the level stays 0. The next point reaches the 500 threshold, and the text then
        // reads 500 against the next threshold of 850.
        level.IncreaseInXp(499);
        Assert.Equal(0, UserPrefs.CurrentLevel);
        level.IncreaseInXp(1);
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.Equal("XP : 500/850", level.XpText.text);
    }

    [Fact]
    public void StaminaRefillsWhenSprintingStillAndStaysWithinBounds()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        // Draining more than is held leaves stamina at exactly 0, and Sprint is then refused.
        stats.DescreaseInSpeedStamina(100);
        Assert.Equal(0, stats.getCurrentStamina());
        Do("press Sprint");
        Assert.False(wolf.GetComponent<PlayerCollisionSystem>().isSprint);
        stats.IncreaseInSpeedStamina(5);
        Do("press Sprint");
        Assert.True(wolf.GetComponent<PlayerCollisionSystem>().isSprint);
        // No movement axis is set, so the wolf sprints standing still, and after one second
        // stamina has grown past the 5 it had.
        Do("wait 1");
        Assert.True(stats.getCurrentStamina() > 5);
        // Overfilling stops at MaxStamina.
        stats.IncreaseInSpeedStamina(100);
        Assert.Equal(stats.MaxStamina, stats.getCurrentStamina());
    }

    [Fact]
    public void SneakSwimAndBackwardsAreSlowerThanWalking()
    {
        float[] distances = new float[4];
        // The empty setup matches no branch, so that run is plain forward walking, the baseline.
        string[] setups = { "", "press Sneak", "swim", "back" };
        for (int i = 0; i < setups.Length; i++)
        {
            Controller wolf = Play();
            // Each run restarts the world and starts from (20, 0, 0), so the distance after one
            // second is the speed.
            Teleport(wolf, 20, 0);
            if (setups[i] == "press Sneak")
                Do(setups[i]);
            if (setups[i] == "swim")
                wolf.GetComponent<PlayerCollisionSystem>().isSwim = true;
            Do(setups[i] == "back" ? "axis Vertical -1" : "axis Vertical 1");
            Do("wait 1");
            distances[i] = Vector3.Distance(wolf.transform.position, new Vector3(20, 0, 0));
        }
        // Walking covers about 4 units. Sneaking and swimming each cover about half that, and
        // walking backwards about half a unit.
        Assert.InRange(distances[0], 3.7f, 4.1f);
        Assert.InRange(distances[1], 1.7f, 2.0f);
        Assert.InRange(distances[2], 1.7f, 2.0f);
        Assert.InRange(distances[3], 0.4f, 0.6f);
    }

    [Fact]
    public void HungerAtZeroShowsThePopupOnce()
    {
        Controller wolf = Play();
        PlayerStatsSystem stats = wolf.GetComponent<PlayerStatsSystem>();
        // A trace of hunger runs out within one second. The second wait checks that staying at
        // zero does not open another popup.
        stats.CurrentHunger = 0.001f;
        Do("wait 1");
        Assert.True(stats.isHungry);
        Do("wait 1");
        Assert.Single(GameObject.FindGameObjectsWithTag("PopUp"));
        Assert.Equal(0, stats.CurrentHunger);
    }

    [Fact]
    public void QuestIgnoresOtherTasksAndPaysTheSmallPrizeForOne()
    {
        Play();
        QuestManager quests = SingletonForScripts<QuestManager>.Instance;
        // "Mate" is not the current task, so the quest index stays 0. "Water" pays the small prize
        // once; with the index pushed to 99, it pays nothing more.
        quests.TaskQuestCheck("Mate");
        Assert.Equal(0, PlayerPrefs.GetInt("QuestIndex"));
        quests.TaskQuestCheck("Water");
        Assert.Equal(Constants.SmallQuestCompletePrize, XP);
        PlayerPrefs.SetInt("QuestIndex", 99);
        quests.TaskQuestCheck("Water");
        Assert.Equal(Constants.SmallQuestCompletePrize, XP);
    }

    [Fact]
    public void TutorialFinishesOnlyFromTheCompletionStepAndHuntMovesItOn()
    {
        // The step is set before Play so the tutorial starts at 3. The hunt moves it to 4, and
        // asking for the next state from there does not finish it.
        PlayerPrefs.SetInt("CurrentTutorialNumber", 3);
        Controller wolf = Play(tutorialDone: false);
        KillAnimal(wolf);
        Assert.Equal(4, UserPrefs.CurrentTutorialNumber);
        Do("send TutorialManager NextState");
        Assert.False(UserPrefs.IsTutorialFinished);
        Assert.Equal("Move to den area and tap to mark your home ", Find("TutorialManager").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void OwnedDenIsRestoredAndOffersSleep()
    {
        MarkDen(Play());
        Do("load 2");
        Do("wait 0.2");
        // After the reload only the den that was marked, DenArea1, is owned again.
        Assert.True(Get<DenScript>("DenArea1").OwnDen);
        Assert.False(Get<DenScript>("DenArea2").OwnDen);
        Teleport(Host.Player(), 0, 24);
        // Standing on the owned den offers Sleep and hides Pee. Moving to z = 40 leaves its range,
        // and Sleep goes away.
        Assert.True(Shown("Sleep"));
        Assert.False(Shown("Pee"));
        Teleport(Host.Player(), 0, 40);
        Assert.False(Shown("Sleep"));
    }

    [Fact]
    public void EachPackageAddsItsGems()
    {
        Play();
        string[] packages = { Constants.PACKAGE_1, Constants.PACKAGE_2, Constants.PACKAGE_3, Constants.PACKAGE_4 };
        int[] amounts = { Constants.PACKAGE_1_GEMS_AMOUNT, Constants.PACKAGE_2_GEMS_AMOUNT, Constants.PACKAGE_3_GEMS_AMOUNT, Constants.PACKAGE_4_GEMS_AMOUNT };
        for (int i = 0; i < packages.Length; i++)
        {
            int before = UserPrefs.Gems;
            SingletonForScripts<GameManager>.Instance.PurchaseCompleted(packages[i], true, "", "");
            Assert.Equal(amounts[i], UserPrefs.Gems - before);
        }
        UserPrefs.Load();
        // The reload equals the sum only if a new player starts with no gems and every purchase
        // was saved.
        Assert.Equal(amounts.Sum(), UserPrefs.Gems);
    }

    [Fact]
    public void BossGivesTheLargeKillXpAndMateNeedsTheOtherSex()
    {
        Controller wolf = Play();
        // Killing the bear outright pays the large-animal kill XP.
        Find("Bear").GetComponent<Charactor>().QuickDeath();
        Assert.Equal(Constants.XpKillLargeAnimal, XP);
        Find("Luna").GetComponent<Controller>().isFemale = false;
        Teleport(wolf, -3, -1);
        // With Luna made male, standing beside her at (-3, -1) must not offer Mate.
        Assert.False(Shown("Mate"));
    }
}
