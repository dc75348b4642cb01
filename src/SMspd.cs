/*
 * Toggle for slow stepmother mode: checked sets StepmotherConfig.SlowStepmother to 0.25 and
 * unchecked sets it to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Config;
using Zenject;

public class SMspd : MonoBehaviour
{
    [Inject] StepmotherConfig _stepmotherConfig;

    float origStartSpd;
    float origPlInVisSpd;

    Toggle _toggle;
    Toggle toggle {
        get {
            if (_toggle == null) {
                _toggle = GetComponent<Toggle>();
            }
            return _toggle;
        } 
    }
    public void Checked(bool isLow) {
        Debug.Log("isLow " + isLow);
        if (isLow) {
            _stepmotherConfig.SlowStepmother = 0.25f;
        }
        else {
            _stepmotherConfig.SlowStepmother = 1;
        }
    }
    private void OnEnable()
    {
        // Any value other than exactly 1 shows as checked, so the toggle reflects the config each
        // time it is enabled.
        toggle.isOn = _stepmotherConfig.SlowStepmother == 1 ? false : true;
    }
}
