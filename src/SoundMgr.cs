using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music and sound effects, each on an AudioSource of its own, on an object of the scene
/// that plays it, so that it ends with that scene.
/// </summary>
public class SoundMgr
{
    private List<AudioSource> m_Sources = new List<AudioSource>();

    public AudioSource F_PlayNewAudioClip(AudioClip clip, bool loop)
    {
        m_Sources.RemoveAll(s => s == null || !s.isPlaying);
        AudioSource source = new GameObject("AudioSource").AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.Play();
        m_Sources.Add(source);
        return source;
    }

    public bool F_IsPlayingSoundEff(AudioClip clip)
    {
        return m_Sources.Exists(s => s != null && s.clip == clip && s.isPlaying);
    }
}
