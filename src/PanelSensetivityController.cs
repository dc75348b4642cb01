/*
 * Shows or hides its own object; IsActive reads activeSelf, so an inactive parent does not count.
 */
using UnityEngine;

public class PanelSensetivityController : MonoBehaviour
{
    public bool IsActive => gameObject.activeSelf;

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
