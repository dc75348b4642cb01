/*
 * Drives the hint icon and the full-screen hint view for Hint and HintFR areas, reached through a
 * static inst set in OnReset. Hints report entering and leaving, which set currentHint and animate
 * the icon. A click pauses time, then either asks for a video or opens the hint. Opening turns off
 * the player camera and fades in the hint camera using coroutines on unscaled time. Closing fades
 * out, restores the player camera and timeScale 1, and returns to the in-game view.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Controllers;
using Zenject;

/// <summary>
/// Hint GUI class that handles all the GUI behaviour connected with Hints.
/// </summary>
public class HintGui : ViewItemBehaviour
{
    public static HintGui inst;

    public GameObject hintIcon;
    public GameObject showWindow;
    public CanvasGroup fader;

    [NonSerialized]
    public Hint currentHint;

    [NonSerialized]
    public float iconWasAnimated;

    [Inject]
    private PlayerController playerCon;

    Animator _hintAnim;
    /// <summary>
    /// Fetched on first use and cached once an Animator is found.
    /// </summary>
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
        inst = this;
    }

    void OnDestroy()
    {
        inst = null;
    }

    /// <summary>
    /// Idle while a hint area is active, otherwise the hidden state; the trigger names must match
    /// the icon's Animator.
    /// </summary>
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

    public void OnClickHint()
    {
        if(currentHint != null)
        {
            // Pauses before the video ask so the game stays frozen behind it; OnAskCancel or a
            // closing coroutine sets timeScale back to 1.
            Time.timeScale = 0;
            if (currentHint.isNeedVideo && MonetizeLogic.inst.IsNeedVideoForHints())
                ViewController.ShowViewItem("Over/HintVideoAsk");
            else
                OpenHint();
        }
    }

    public void OnHintAreaEnter(Hint hint)
    {
        currentHint = hint;
        iconWasAnimated = Time.time;
        HintIconShow();
    }

    public void OnHintAreaExit(Hint hint)
    {
        // Only the hint that owns the icon can clear it, so leaving an old area after entering a
        // new one keeps the new hint.
        if (currentHint == hint)
        {
            currentHint = null;
            HintIconHide();
        }
    }

    public void OnAskOk()
    {
        ViewController.ShowViewItem("Over/Empty");
        OpenHint();
        // Cleared so later clicks on this hint skip the video ask.
        currentHint.isNeedVideo = false;
    }

    public void OnAskCancel()
    {
        Time.timeScale = 1;
        ViewController.ShowViewItem("Over/Empty");
    }

    public void OpenHint()
    {
        ViewController.ShowViewItem("UI/HintGui");
        // Started by name so CloseHint can stop them by name.
        if (currentHint is HintFR)
            StartCoroutine("HintOpeningFR");
        else
            StartCoroutine("HintOpening");
    }

    public void CloseHint()
    {
        // Stops an opening that is still animating, so it and the closing never both write
        // fader.alpha.
        StopCoroutine("HintOpening");
        StopCoroutine("HintOpeningFR");
        if (currentHint is HintFR)
            StartCoroutine(HintClosingFR());
        else
            StartCoroutine(HintClosing());
    }

    /// <summary>
    /// Player camera pose captured during opening; the standard hint camera moves from it toward
    /// the hint's destination pose.
    /// </summary>
    Vector3 startCamPos;
    Quaternion startCamRot;

    Camera randItemCam;

    IEnumerator HintOpeningFR()
    {
        // Picks the camera in cams nearest trItem and keeps it in randItemCam so HintClosingFR can
        // turn it off.
        randItemCam = (currentHint as HintFR).GetCameraForItem().GetComponent<Camera>();
        Time.timeScale = 0;
        playerCon.SetPlayerCamEnable(false);
        randItemCam.gameObject.ControllActive(true);
        randItemCam.ControllEnabled(true);
        showWindow.SetActive(true);
        fader.gameObject.SetActive(true);
        fader.alpha = 1.0f;
        yield return null;

        // Unscaled time is used because timeScale is 0 for the whole animation.
        float unfadeTime = 1f;
        float animStart = Time.unscaledTime;

        Transform tr = playerCon.cams[0].transform;
        startCamPos = tr.position;
        startCamRot = tr.rotation;

        bool anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            // For example, 0.5 s after the start faderTime is 0.5 and alpha is 0.5; from 1 s on,
            // faderTime stays 1 and the loop ends.
            float faderTime = Mathf.Min(1, time / unfadeTime);

            fader.alpha = 1 - faderTime;

            anim = faderTime < 1;
            yield return null;
        }
    }
    IEnumerator HintClosingFR()
    {
        showWindow.SetActive(false);
        yield return null;

        float fadeTime = 1.0f;
        // Fades to black over 1 s, swaps cameras while the screen is hidden, then fades back in
        // over 0.5 s.
        float unfadeTime = 0.5f;
        float animStart = Time.unscaledTime;

        bool anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            float faderTime = Mathf.Min(1, time / fadeTime);

            fader.alpha = faderTime;

            anim = faderTime < 1;
            yield return null;
        }
        playerCon.SetPlayerCamEnable(true);
        randItemCam.enabled = false;
      
        yield return null;

        animStart = Time.unscaledTime;

        anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            float faderTime = Mathf.Min(1, time / unfadeTime);

            fader.alpha = 1 - faderTime;

            anim = faderTime < 1;
            yield return null;
        }

        fader.gameObject.SetActive(false);

        Time.timeScale = 1;

        ViewController.ShowViewItem("UI/InGame");
    }

    IEnumerator HintOpening()
    {
        Time.timeScale = 0;
        playerCon.SetPlayerCamEnable(false);
        currentHint.cam.gameObject.ControllActive(true);
        currentHint.cam.ControllEnabled(true);
        showWindow.SetActive(true);
        fader.gameObject.SetActive(true);
        fader.alpha = 1.0f;
        currentHint.hintInstalation.SetActive(true);
        foreach (var proj in currentHint.projections)
        {
            if (proj.animStart == Hint.ProjAnimStart.AtProjectionShow)
            {
                proj.anim.SetBool("IsAnimated", true);
            }
            else
            {
                proj.anim.SetBool("IsAnimated", false);
            }
        }
        yield return null;

        // The camera move takes 2 s and the unfade 1 s; the loop runs until both finish, so 2 s in
        // all.
        float moveTime = 2f;
        float unfadeTime = 1f;
        float animStart = Time.unscaledTime;

        Transform tr = playerCon.cams[0].transform;
        startCamPos = tr.position;
        startCamRot = tr.rotation;

        bool anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            float faderTime = Mathf.Min(1, time/ unfadeTime);
            float camTime = Mathf.Min(1, time/moveTime);

            //Curve easing function
            camTime = Mathf.SmoothStep(0, 1, camTime);

            fader.alpha = 1 - faderTime;
            // SmoothStep eases camTime: 0.5 stays 0.5, but 0.25 becomes about 0.16, so the move
            // starts and ends slowly.
            currentHint.cam.transform.position = Vector3.Lerp(startCamPos, currentHint.destCamPos, camTime);
            currentHint.cam.transform.rotation = Quaternion.Lerp(startCamRot, currentHint.destCamRot, camTime);

            anim = faderTime < 1 || camTime < 1;
            yield return null;
        }

        // Projections set to wait for the camera start animating only after the move has finished.
        foreach (var proj in currentHint.projections)
        {
            if (proj.animStart == Hint.ProjAnimStart.AtCamReady)
            {
                proj.anim.SetBool("IsAnimated", true);
            }
        }
    }

    IEnumerator HintClosing()
    {
        showWindow.SetActive(false);
        yield return null;

        float fadeTime = 1.0f;
        float unfadeTime = 0.5f;
        float animStart = Time.unscaledTime;

        bool anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            float faderTime = Mathf.Min(1, time / fadeTime);
            
            fader.alpha = faderTime;

            anim = faderTime < 1;
            yield return null;
        }

        // Swapped while the fader is fully opaque, so the camera change is not visible.
        currentHint.hintInstalation.SetActive(false);
        playerCon.SetPlayerCamEnable(true);
        currentHint.cam.enabled = false;

        yield return null;

        animStart = Time.unscaledTime;

        anim = true;
        while (anim)
        {
            float time = Time.unscaledTime - animStart;
            float faderTime = Mathf.Min(1, time / unfadeTime);

            fader.alpha = 1 - faderTime;

            anim = faderTime < 1;
            yield return null;
        }

        fader.gameObject.SetActive(false);

        // Normal time returns only after both fades, which run on unscaled time.
        Time.timeScale = 1;

        ViewController.ShowViewItem("UI/InGame");
    }


    public void OnHintClose()
    {
        CloseHint();
    }
}
