/*
 * Plays sounds by name from the AudioSources on its direct children and survives scene loads. The
 * name table stays empty until GetAllOtherSoundEffect fills it, so every play before that is
 * silent, including the menu music asked for in Start. Animal sounds share one slot: a new one
 * stops the last, and "Stop" silences it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sounds held by its children, each an AudioSource named after its sound. One animal
/// sound runs at a time.
/// </summary>
public class SoundManager : SingletonForScripts<SoundManager>
{
    Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
    AudioSource animalSound;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        PlayMenuBGSound();
    }

    public void GetAllOtherSoundEffect()
    {
        sounds.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            AudioSource source = transform.GetChild(i).GetComponent<AudioSource>();
            if (source)
                sounds[source.name] = source;
        }
    }

    public void PlayMenuBGSound()
    {
        playGameEffectSound("MenuBG");
    }

    public void playGameEffectSound(string name)
    {
        AudioSource source;
        if (sounds.TryGetValue(name, out source))
            source.Play();
    }

    public void playAnimalSound(string name)
    {
        if (name == "Stop")
        {
            if (animalSound)
                animalSound.Stop();
            return;
        }
        AudioSource source;
        // A name that is already playing is left running and is not restarted.
        if (!sounds.TryGetValue(name, out source) || source.isPlaying)
            return;
        if (animalSound)
            animalSound.Stop();
        animalSound = source;
        source.Play();
    }
}
