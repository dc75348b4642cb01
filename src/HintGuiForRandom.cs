using UnityEngine;
using UnityEngine.UI;
using Controllers;
using System;

/// <summary>
/// Hint GUI class that handles all the GUI behaviour connected with Hints.
/// NOTE: Used to show hints for random generated objects
/// </summary>
public class HintGuiForRandom : ViewItemBehaviour
{
    /// <summary>
    /// Only the first instance becomes inst, and only that instance clears it on destroy.
    /// </summary>
    public static HintGuiForRandom inst;

    public GameObject hintIcon;
  
    [NonSerialized]
    public HintForRandom currentHint;

    [NonSerialized]
    public float iconWasAnimated;

    Animator _hintAnim;
    protected Animator hintAnim
    {
        get
        {
            if (_hintAnim == null && hintIcon != null)
                _hintAnim = hintIcon.GetComponent<Animator>();
            return _hintAnim;
        }
    }

    public override void OnReset()
    {
        if(inst == null)
            inst = this;
    }

    void OnDestroy()
    {
        if(inst == this)
            inst = null;
    }

    public void HintIconResetStatus()
    {
        if (currentHint != null)
            hintAnim.SetTrigger("Idle");
        else
            hintAnim.SetTrigger("Hiden");
    }

    public void HintIconWaitAnim()
    {
        hintAnim.SetTrigger("WaitAnim");
    }

    public void HintIconShow()
    {
        hintAnim.SetTrigger("Show");
    }

    public void HintIconHide()
    {
        hintAnim.SetTrigger("Hide");
    }

    /// <summary>
    /// Kept empty to replace the base show and hide behaviour.
    /// </summary>
    public override void OnShow()
    {
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Called by HintForRandom on Start; a newer hint replaces the current one.
    /// </summary>
    public void OnHintAreaEnter(HintForRandom hint)
    {
        currentHint = hint;
        iconWasAnimated = Time.time;
        HintIconShow();
    }

    /// <summary>
    /// Only the current hint's exit hides the icon.
    /// </summary>
    public void OnHintAreaExit(HintForRandom hint)
    {
        if (currentHint == hint)
        {
            currentHint = null;
            HintIconHide();
        }
    }

    /// <summary>
    /// Sets timeScale 0 in both paths; restoring it is left to the shown views.
    /// </summary>
    public void OnClickHint()
    {
        if (currentHint != null)
        {
            Time.timeScale = 0;
            if (currentHint.isNeedVideo && MonetizeLogic.inst.IsNeedVideoForHints())
                ViewController.ShowViewItem("Over/HintVideoAsk");
            else
                OpenHint();
        }
    }

    /// <summary>
    /// Only switches view; no camera work is done here.
    /// </summary>
    public void OpenHint()
    {
        ViewController.ShowViewItem("UI/HintGuiFR");
    }

    public void CloseHint()
    {
        // Only stops a coroutine started by that name on this component.
        StopCoroutine("HintOpening");
    }

    void Update()
    {

    }

}
