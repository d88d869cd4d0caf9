using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new world through the example's start, with empty saved progress.
/// Exceptions thrown inside the game's callbacks fail the test.
/// </summary>
public abstract class World : IDisposable
{
    protected World()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "wolf-tests-PlayerPrefs.json");
        PlayerPrefs.DeleteAll();
        UserPrefs.FirstTimeGameRun = true;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Into the offline level (online: the lobby's GamePlay), tutorial done unless asked.</summary>
    protected static Controller Play(bool tutorialDone = true, bool online = false, float settle = 0.3f)
    {
        PlayerPrefs.SetInt("IsTutorialFinished", tutorialDone ? 1 : 0);
        UserPrefs.FirstTimeGameRun = true;
        Host.Start(online);
        if (!online)
            Do("load 2");
        Do("wait " + settle);
        return Host.Player();
    }

    protected static string Do(string line)
    {
        return Host.Execute(line);
    }

    protected static GameObject Find(string name)
    {
        return Engine.Objects.First(g => g.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static void Teleport(Component wolf, float x, float z)
    {
        wolf.transform.position = new Vector3(x, 0, z);
        Engine.Step();
    }

    protected static float XP
    {
        get { return UserPrefs.CurrentLevelXP; }
    }

    protected static bool Shown(string button)
    {
        return SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance(button).activeInHierarchy;
    }

    /// <summary>Kills the animal standing at x, z (the first deer ahead of the start by default) with plain attacks from reach behind it.</summary>
    protected static Charactor KillAnimal(Controller wolf, float x = 0, float z = 14, float reach = 2)
    {
        Teleport(wolf, x, z - reach);
        Charactor animal = Engine.Objects.First(g => g.GetComponent<Charactor>() && g.transform.position == new Vector3(x, 0, z)).GetComponent<Charactor>();
        for (int i = 0; i < 200 && !animal.IsDeath; i++)
            Do("key Space");
        Do("wait 1.1");
        return animal;
    }

    /// <summary>Marks the first den (at 0, 24) and waits for the mark to finish.</summary>
    protected static void MarkDen(Controller wolf)
    {
        Teleport(wolf, 0, 24);
        Do("press Pee");
        Do("wait 2.5");
    }
}
