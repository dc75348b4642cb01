/*
 * Binds a UI Toggle to PlayerStepsFeature.inst.isEnabled: Start shows the saved state and user
 * changes persist it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStepsToggle : MonoBehaviour
{
    Toggle _tg;
    /// <summary>
    /// The change listener is added lazily on first access, so Start's read registers it before
    /// isOn is assigned.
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
        PlayerStepsFeature.inst.isEnabled = value;
    }
    void Start() {
        tg.isOn = PlayerStepsFeature.inst.isEnabled;
    }
}
