using UnityEngine;
using UnityEngine.UI;
using Controllers;
using System;
using Zenject;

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

    [Inject]
    private PlayerController playerCon;

    Camera itemCam;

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
    /// Sets timeScale 0 in both paths; CloseHint or the ask's cancel restores it. The hint shows
    /// its first item that still needs showing.
    /// </summary>
    public void OnClickHint()
    {
        if (currentHint != null)
        {
            currentHint.currItem = currentHint.itemInfos.FindIndex(info => info.isNeedToShow);
            Time.timeScale = 0;
            if (currentHint.isNeedVideo && MonetizeLogic.inst.IsNeedVideoForHints())
                ViewController.ShowViewItem("Over/HintVideoAsk");
            else
                OpenHint();
        }
    }

    public void OnAskOk()
    {
        // isNeedVideo is cleared after opening, so this hint skips the video prompt next time.
        ViewController.ShowViewItem("Over/Empty");
        OpenHint();
        currentHint.isNeedVideo = false;
    }

    /// <summary>
    /// Shows the camera nearest the current item in place of the player's camera.
    /// </summary>
    public void OpenHint()
    {
        ViewController.ShowViewItem("UI/HintGuiFR");
        itemCam = currentHint.GetCameraForItem(currentHint.currItem).GetComponent<Camera>();
        playerCon.SetPlayerCamEnable(false);
        itemCam.gameObject.ControllActive(true);
        itemCam.ControllEnabled(true);
    }

    public void CloseHint()
    {
        // Only stops a coroutine started by that name on this component.
        StopCoroutine("HintOpening");
        itemCam.enabled = false;
        playerCon.SetPlayerCamEnable(true);
        Time.timeScale = 1;
        ViewController.ShowViewItem("UI/InGame");
    }

    void Update()
    {

    }

}
