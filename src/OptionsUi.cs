/*
 * Settings view whose slider reads and writes the injected player config's camera rotation speed.
 * Showing it pauses time and hiding it resumes time, but only when inGame is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class OptionsUi: ViewItemBehaviour
{
    [Inject]
    private PlayerConfig _playerConfig;

    public Slider slider;
    public bool inGame = false;
    
    

    // Start is called before the first frame update
    void Start()
    {
        slider.value = _playerConfig.CameraRotationSpeed;

    }

    public override void OnShow()
    {
        if (inGame)
        {
            Time.timeScale = 0;
        }
    }

    public override void OnHide()
    {
        if (inGame)
        {
            Time.timeScale = 1;
        }
    }

    public void SensChanged(float sensVal)
    {
        _playerConfig.CameraRotationSpeed = sensVal;
    }
}
