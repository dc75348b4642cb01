/*
 * Twice a second, refreshes three buttons. The unlock button shows only while the unlock is not
 * bought, restore only on iPhone or macOS players, and the Android exit button on every other
 * platform. Start begins purchasing setup.
 */
using UnityEngine;

public class PurchaserManager : MonoBehaviour
{
    public GameObject btnUnlock;
    public GameObject btnRestore;
    public GameObject btnAndroidExit;
    float checkDelay = 0.5f;
    float checkLast = 0;

    private void FixedUpdate()
    {
        float cTime = Time.unscaledTime;
        // The interval uses unscaled time. For example, with checkLast at 10.0 the next refresh
        // happens on the first FixedUpdate after 10.5.
        if (cTime > checkLast+checkDelay) {
            checkLast = cTime;
            CheckUnlock();
            CheckRestorePurchase();
            CheckAndroidExit();
        }
    }

    public void CheckUnlock() {
        bool needActive = Purchaser.isUnlockBought == false;
        JackUtils.ControllActive(btnUnlock,needActive);
    }

    public void CheckRestorePurchase() {
        bool needActive = Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer;
        JackUtils.ControllActive(btnRestore,needActive);
    }

    public void CheckAndroidExit() {
        bool needActive = !(Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer);
        JackUtils.ControllActive(btnAndroidExit,needActive);
    }

    // Start is called before the first frame update
    void Start() {
        // Purchaser.Start only begins initialization when no store controller is set yet.
        Purchaser.inst.Start();
    }

    private void OnDestroy() {
        
    }
}
