/*
 * Binds a UI Toggle to RudeWordsFeature.inst.value: Start shows the saved choice and user changes
 * update it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RudeWordsToggle : MonoBehaviour
{
    Toggle _tg;
    /// <summary>
    /// The listener is added on first access, and Start's read of tg guarantees that happens before
    /// isOn is set.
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
        RudeWordsFeature.inst.value = value;
    }
    void Start() {
        tg.isOn = RudeWordsFeature.inst.value;
    }
}
