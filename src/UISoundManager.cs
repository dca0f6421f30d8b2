using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the short UI sounds (panel openings, button clicks) on a few audio sources of its own,
/// kept across scenes, taken in turn so close sounds do not cut each other. Nothing plays while
/// the player has sounds off.
/// </summary>
public static class UISoundManager
{
    private const int SOURCE_COUNT = 4;

    private static readonly List<AudioSource> sources = new List<AudioSource>();
    private static int nextSource;

    public static void PlaySound(AudioSetting setting)
    {
        if (setting.clip == null)
        {
            return;
        }

        // The same stored preference SoundsController reads (1 means muted).
        if (PlayerPrefs.GetInt("sound_muted") != 0)
        {
            return;
        }

        AudioSource source = GetSource();
        source.Stop();
        source.clip = setting.clip;
        // An unset pitch (0) plays at normal speed.
        source.pitch = setting.pitch == 0f ? 1f : setting.pitch;
        source.Play();
    }

    private static AudioSource GetSource()
    {
        sources.RemoveAll(s => s == null);
        if (sources.Count < SOURCE_COUNT)
        {
            GameObject holder = new GameObject("UISoundSource");
            Object.DontDestroyOnLoad(holder);
            AudioSource created = holder.AddComponent<AudioSource>();
            sources.Add(created);
            return created;
        }

        nextSource = (nextSource + 1) % sources.Count;
        return sources[nextSource];
    }
}
