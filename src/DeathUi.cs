/*
 * Runs the death screen. Showing it hides the game-over text and the respawn and restart objects.
 * Respawn either opens the video prompt or goes straight to OnVideoSucces, which returns the
 * stepmother to her start position and resumes the game. Restart shows an interstitial, resets the
 * global flags and both persist contexts, and reloads the Garden scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Controllers;
using Zenject;
using Managers;
using Misc;

public class DeathUi:ViewItemBehaviour
{
    public static DeathUi inst;

    [Inject] StepmotherController stepmotherCon;
    [Inject] AnimationController animationController;
    [Inject(Id = "GlobalPersistManager")]
    IPersistManager _globalPersistManager;
    [Inject(Id = "ScenePersistManager")]
    IPersistManager _scenePersistManager;

    public Animator _cameraDieFadingEffectAnimator;
    public CanvasGroup redPlane;
    public GameObject gameOverText;
    public GameObject respawn;
    public GameObject restart;

    const string _sceneNameToReload = "Garden";

    public override void OnReset()
    {
        inst = this;
    }

    public override void OnShow()
    {
        JackUtils.ControllActive(gameOverText,false);
        JackUtils.ControllActive(respawn,false);
        JackUtils.ControllActive(restart,false);
    }

    public override void OnHide()
    {
        
    }

    public void OnClickRespawn() {
        if (MonetizeLogic.inst.IsNeedVideoForRespawn()) {
            ViewController.ShowViewItem("Over/RespVideoAsk");
        }
        else {
            OnVideoSucces();
        }
    }

    /// <summary>
    /// Public so the respawn path can finish here once a video has been watched.
    /// </summary>
    public void OnVideoSucces() {
        stepmotherCon.PutToStartPos();
        animationController.ReturnToGame();
        ViewController.ShowViewItem("Over/Empty");
    }

    public void OnClickRestart()
    {
        MonetizeLogic.inst.ShowInterstitialByDeathNumber();

        GlobalVariables.GameEnded = false;
        GlobalVariables.GameJustStarted = true;
        _globalPersistManager.ResetContext();
        _scenePersistManager.ResetContext();

        // Time.timeScale is global and outlasts scene loads, so a pause left by another panel
        // would otherwise freeze the reloaded scene.
        Time.timeScale = 1;
        
        SceneManager.LoadScene(_sceneNameToReload);
        
    }
}
