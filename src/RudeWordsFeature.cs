/*
 * Singleton setting for rude speech, stored in PlayerPrefs under "RudeWordsFeature" and on by
 * default. IConfirmable listeners are called with the current value when they register, and again
 * whenever the value changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RudeWordsFeature {
    public interface IConfirmable {
        bool ConfirmValueChanged(bool newValue);
    }
    static RudeWordsFeature _inst;
    public static RudeWordsFeature inst {
        get {
            if (_inst == null) {
                _inst = new RudeWordsFeature();
            }
            return _inst;
        }
    }
    const string prefName = "RudeWordsFeature";

    List<IConfirmable> listeners;
    int _prefVal = -1;
    /// <summary>
    /// -1 marks the pref as unread; the first get loads it and each set writes it straight away.
    /// </summary>
    bool prefValue
    {
        get {
            if (_prefVal == -1) {
                _prefVal = PlayerPrefs.GetInt(prefName,1);
            }
            return _prefVal == 1;
        }
        set {
            _prefVal = value == true ? 1 : 0;
            PlayerPrefs.SetInt(prefName,_prefVal);
        }
    }
    public bool value {
        get {
            return prefValue;
        }
        set {
            // Listeners run only on a real change and before the new value is stored, so during
            // their callback value still returns the old setting. Their bool results are not used.
            if (prefValue != value) {
                ConfirmAll(value);
            }
            prefValue = value;
        }
    }
    RudeWordsFeature() {
        listeners = new List<IConfirmable>();
    }

    void ConfirmAll(bool value) {
        foreach (var l in listeners) {
            l.ConfirmValueChanged(value);
        }
    }
    public void AddListener(IConfirmable con) {
        listeners.Add(con);
        // A new listener gets the current value straight away instead of waiting for a change.
        con.ConfirmValueChanged(value);
    }
    public void RemListener(IConfirmable con) {
        listeners.Remove(con);
    }
}
