/*
 * Opens the Google Play store link when clicked.
 */
using UnityEngine;

public class RateButton : MonoBehaviour
{
    public string url_GooglePlay = "market://details?id=com.example.stepmother";
    public string url_AppStore = "itms-apps://itunes.apple.com/app/id0000000000";
    public void OnClick() {
        Application.OpenURL(url_GooglePlay);
    }
}
