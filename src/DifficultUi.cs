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
        var num = Difficulty.levelNum;
        toggles[num].isOn = true;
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
    /// Every frame, only the description at the index of the first checked toggle is shown. With no
    /// toggle on, the descriptions keep their current state.
    /// </summary>
    private void Update()
    {
        var numt = 0;
        int numDiff = -1;
        foreach (var t in toggles)
        {
            if (t.isOn)
            {
                numDiff = numt;
                break;
            }
            numt++;
        }
        numt = 0;
        if (numDiff > -1)
        {
            foreach (var description in descriptions)
            {
                JackUtils.ControllActive(description, numDiff == numt);
                numt++;
            }
        }
    }
}
