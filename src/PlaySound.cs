using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named lists of clip variants; PlayRand plays one of a list at random.
/// </summary>
public class PlaySound : MonoBehaviour
{
    [Serializable]
    public class Sound
    {
        public string key;
        public List<AudioClip> clips;
    }

    public AudioSource source;
    public List<Sound> sounds = new List<Sound>();

    public void PlayRand(string key)
    {
        var sound = sounds.Find(s => s.key == key);
        if (sound == null || sound.clips == null || sound.clips.Count == 0)
        {
            Debug.LogWarning("PlaySound: no clips for " + key);
            return;
        }

        source.clip = sound.clips[UnityEngine.Random.Range(0, sound.clips.Count)];
        source.Play();
    }
}
