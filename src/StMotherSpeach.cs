/*
 * Plays stepmother voice lines by event name. Speach adds a language suffix, finds the matching
 * EventSpeach, and plays a clip from either its rude or its censored list, depending on
 * RudeWordsFeature. Each list has its own NonRepeatOrder, created on first use, that picks the
 * clip index.
 */
using System.Collections.Generic;
using UnityEngine;

public class StMotherSpeach : MonoBehaviour
{
    [System.Serializable]
    public class EventSpeach {
        public string name;
        public List<AudioClip> rudeLexic;
        public List<AudioClip> censLexic;

        NonRepeatOrder rudeIndex;
        NonRepeatOrder censIndex;
        /// <summary>
        /// The order is passed by ref so the one created here is kept in the calling field. It
        /// covers indices 0 to Count-1, is advanced after each read, and a -1 from Get yields a
        /// null clip.
        /// </summary>
        public AudioClip GetVariantClip(List<AudioClip> list, ref NonRepeatOrder index)
        {
            if (index == null) {
                index = new NonRepeatOrder(0,list.Count-1);
            }
            int num = index.Get();
            index.Next();
            if (num == -1) {
                return null;
            }
            return list[num];
        }
        public void Play(AudioSource auSrc)
        {
            if (auSrc == null) {
                return;
            }
            // Stops any line already playing, so the new clip replaces it.
            if (auSrc.isPlaying) {
                auSrc.Stop();
            }
            if (RudeWordsFeature.inst.value) {
                auSrc.clip = GetVariantClip(rudeLexic,ref rudeIndex);
            }
            else {
                auSrc.clip = GetVariantClip(censLexic,ref censIndex);
            }
            auSrc.Play();
        }
    }

    public AudioSource auSrc;

    public List<EventSpeach> eventSpeachList;
    Dictionary<string,EventSpeach> _events;
    public Dictionary<string,EventSpeach> events {
        get {
            // The map is built once from eventSpeachList on first access. Duplicate names make
            // Dictionary.Add throw, and later list edits are not picked up.
            if (_events == null) {
                _events = new Dictionary<string,EventSpeach>();
                foreach (EventSpeach esp in eventSpeachList) {
                    _events.Add(esp.name,esp);
                }
            }
            return _events;
        }
    }

    /// <summary>
    /// Context-menu entries allow each event to be triggered from the editor.
    /// </summary>
    [ContextMenu("Patrol")]
    public void Patrol() {
        Speach("patrol");
    }
    [ContextMenu("Visibility")]
    public void Visibility() {
        Speach("visibility");
    }
    [ContextMenu("Killing")]
    public void Killing() {
        Speach("killing");
    }
    
    public void Speach(string speachKey) {
        // Any language other than "Russian" gets "_en"; for example, "patrol" becomes "patrol_en".
        var lng = I2.Loc.LocalizationManager.CurrentLanguage == "Russian" ? "_ru" : "_en";
        speachKey += lng;
        EventSpeach eventSpeach = null;
        if (events.TryGetValue(speachKey,out eventSpeach)) {
            eventSpeach.Play(auSrc);
        }
        else {
            Debug.LogWarning("No " + speachKey);
        }
    }

    public void SetVolumeByBarier(float newVol) {
        auSrc.volume = newVol;
    }
}
