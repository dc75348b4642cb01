/*
 * Lazily created singleton for the player-steps on/off setting, stored in PlayerPrefs under
 * "PlayerStepsFeature".
 */
using UnityEngine;

public class PlayerStepsFeature
{
    static PlayerStepsFeature _inst;
    const string prefName = "PlayerStepsFeature";
    public static PlayerStepsFeature inst {
        get {
            if (_inst == null) {
                _inst = new PlayerStepsFeature();
            }
            return _inst;
        }
    }
    /// <summary>
    /// -1 means not read yet. The first get loads the pref, which defaults to 1 (enabled) when
    /// absent, and each set saves at once.
    /// </summary>
    int _isEnabled = -1;
    PlayerStepsFeature() {

    }

    public bool isEnabled
    {
        get {
            if (_isEnabled == -1) {
                _isEnabled = PlayerPrefs.GetInt(prefName,1);
            }
            return _isEnabled == 1;
        }
        set {
            _isEnabled = value == true ? 1 : 0;
            PlayerPrefs.SetInt(prefName,_isEnabled);
        }
    }
}
