/*
 * The on or off choice is read from PlayerPrefs the first time it is needed, defaulting to on, and
 * written back on each change; OnPersistInit sets the static inst and mutes the AudioSource to
 * match.
 */
using UnityEngine;

/// <summary>
/// Background music kept across scenes by PersistGameObject; the on/off choice is saved in
/// PlayerPrefs.
/// </summary>
public class Music : MonoBehaviour, PersistGameObject.IPersistAwake
{
    public static Music inst;

    const string prefName = "Music";

    public AudioSource source;

    /// <summary>
    /// -1 means not read yet, 1 on, 0 off.
    /// </summary>
    int _isEnabled = -1;

    public bool isEnabled
    {
        get {
            if (_isEnabled == -1) {
                // Read only once, so a later PlayerPrefs change made elsewhere is not seen.
                _isEnabled = PlayerPrefs.GetInt(prefName, 1);
            }
            return _isEnabled == 1;
        }
        set {
            _isEnabled = value == true ? 1 : 0;
            PlayerPrefs.SetInt(prefName, _isEnabled);
            source.mute = !value;
        }
    }

    public void OnPersistInit(PersistGameObject persist)
    {
        inst = this;
        if (source == null)
            source = GetComponent<AudioSource>();
        source.mute = !isEnabled;
    }
}
