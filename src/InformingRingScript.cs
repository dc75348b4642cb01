/*
 * Toggles the attached UI Image between the color it had in Awake and fully transparent; Show
 * restores the color that Awake captured.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformingRingScript : MonoBehaviour
{
    Image _ringImage;
    Color _ringVisibleColor;

    void Awake()
    {
        _ringImage = GetComponent<Image>();
        _ringVisibleColor = _ringImage.color;
    }

    public void Show()
    {
        _ringImage.color = _ringVisibleColor;
    }

    public void Hide()
    {
        _ringImage.color = Color.clear;
    }
}
