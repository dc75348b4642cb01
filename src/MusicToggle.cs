/*
 * Binds a UI Toggle to Music.inst.isEnabled: Start shows the stored state and user changes write
 * back to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicToggle : MonoBehaviour
{
    Toggle _tg;
    /// <summary>
    /// The listener is added on first access. Start reads tg before setting isOn, so the change
    /// event that follows writes the same value back.
    /// </summary>
    public Toggle tg {
        get {
            if (_tg == null) {
                _tg = GetComponent<Toggle>();
                if (_tg != null) {
                    _tg.onValueChanged.AddListener(OnValueChanged);
                }
            }
            return _tg;
        }
    }
    public void OnValueChanged(bool value) {
        Music.inst.isEnabled = value;
    }
    void Start() {
        tg.isOn = Music.inst.isEnabled;
    }
}
