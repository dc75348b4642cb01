using System.Collections.Generic;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DifficultUi: ViewItemBehaviour
{
    [Inject]
    private ButtonManager buttonManager;
    
    public List<Toggle> toggles;
    public List<GameObject> descriptions;

    /// <summary>
    /// Checks the toggle for the saved level. The toggles must be ordered like
    /// Difficulty.levelsList.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        toggles[Difficulty.levelNum].isOn = true;
    }

    public void OnClickBackPlane()
    {
        ViewController.ShowViewItem("UI/MainMenu");
    }

    public void OnNotAskChanged(bool value)
    {
         
    }

    /// <summary>
    /// Returns the index of the first toggle that is on, or -1 when none is.
    /// </summary>
    public int GetLevel()
    {
        int lvlNum = -1;
        for (int i = 0; i < toggles.Count; i++)
        {
            if (toggles[i].isOn)
            {
                lvlNum = i;
                break;
            }
        }
        return lvlNum;
    }

    /// <summary>
    /// Every frame, the first checked toggle becomes the saved level and only its description is
    /// shown. With no toggle on, the level and the descriptions keep their current state.
    /// </summary>
    private void Update()
    {
        var descriptionIndex = 0;
        int level = GetLevel();
        if (level > -1)
        {
            if (level != Difficulty.levelNum) Difficulty.levelNum = level;
            foreach (var description in descriptions)
            {
                JackUtils.ControllActive(description, level == descriptionIndex);
                descriptionIndex++;
            }
        }
    }
}
