/*
 * Plays a cutscene. A dedicated camera flies from the player's first camera to this camera's
 * stored pose while game time is paused, and then the animator's "Play" trigger fires. An
 * animation event that calls OnCallEvent("end") flies the camera back, restores the player camera
 * and normal time, and notifies the optional confirmable passed to PlayAnim. Start records the
 * scene pose and hides the installation objects until a cutscene runs. Both flights are timed with
 * unscaled time because Time.timeScale is zero during the scene.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class AnimScene : MonoBehaviour
{
    public Camera cam;
    public Animator anim;
    public GameObject[] instalationObjects;
    [Inject]private PlayerController _playerCon;

    /// <summary>
    /// Flight durations in seconds: beginTime for the flight into the scene, endTime for the flight
    /// back to the player.
    /// </summary>
    private const float beginTime = 1f;
    private const float endTime = 0.5f;

    /// <summary>
    /// Captured in Start from the camera's placement in the scene, and used as the destination of
    /// every fly-in.
    /// </summary>
    private Vector3 animStartCamPos;
    private Quaternion animStartCamRot;

    private IAnimSceneConfirmable _con;

    void Start()
    {        
        animStartCamPos = cam.transform.position;
        animStartCamRot = cam.transform.rotation;

        InstalationSetEnable(false);
    }
    
    public void PlayAnim(IAnimSceneConfirmable con = null)
    {
        _con = con;
        StartCoroutine(ReadyCamToAnim());
    }

    public void InstalationSetEnable(bool value)
    {
        foreach (GameObject instObj in instalationObjects)
            JackUtils.ControllActive(instObj, value);
    }

    IEnumerator ReadyCamToAnim()
    {
        // Waits one frame, so the switch starts on the frame after PlayAnim.
        yield return null;

        ViewController.ShowViewItem("UI/AnimScene");

        // A time scale of zero freezes scaled-time gameplay, so the loops below read
        // Time.unscaledTime to keep advancing.
        Time.timeScale = 0f;

        _playerCon.SetPlayerCamEnable(false);
        JackUtils.ControllEnabled(cam, true);
        JackUtils.ControllActive(cam.gameObject, true);

        InstalationSetEnable(true);

        // The scene camera is moved to the player camera's pose, so the flight starts from the
        // view the player had.
        Vector3 startCamPos = _playerCon.cams[0].transform.position;
        Quaternion startCamRot = _playerCon.cams[0].transform.rotation;

        Vector3 destCamPos = animStartCamPos;
        Quaternion destCamRot = animStartCamRot;

        cam.transform.position = startCamPos;
        cam.transform.rotation = startCamRot;

        var animStart = Time.unscaledTime;
        bool isMove = true;

        while (isMove)
        {
            var time = Time.unscaledTime - animStart;
            // Example: 0.25 s into a 1 s flight gives raw t = 0.25, and SmoothStep turns it into
            // 0.15625. The loop stops on the frame t reaches 1, so the camera ends exactly on the
            // destination pose.
            var t = Mathf.Min(1f, time / beginTime);
            t = Mathf.SmoothStep(0f, 1f, t);

            cam.transform.position = Vector3.Lerp(startCamPos, destCamPos, t);
            cam.transform.rotation = Quaternion.Lerp(startCamRot, destCamRot, t);

            isMove = t < 1f;
            yield return null;
        }

        // The trigger name must match a parameter on the animator.
        anim.SetTrigger("Play");
    }

    IEnumerator ReadyCamToGame()
    {
        yield return null;

        Vector3 startCamPos = cam.transform.position;
        Quaternion startCamRot = cam.transform.rotation;

        // The destination is read once, so it does not follow the player camera if that camera
        // moves during the 0.5 s flight.
        Vector3 destCamPos = _playerCon.cams[0].transform.position;
        Quaternion destCamRot = _playerCon.cams[0].transform.rotation;

        cam.transform.position = startCamPos;
        cam.transform.rotation = startCamRot;

        var animStart = Time.unscaledTime;
        bool isMove = true;

        while (isMove)
        {
            var time = Time.unscaledTime - animStart;
            var t = Mathf.Min(1f, time / endTime);
            t = Mathf.SmoothStep(0f, 1f, t);

            cam.transform.position = Vector3.Lerp(startCamPos, destCamPos, t);
            cam.transform.rotation = Quaternion.Lerp(startCamRot, destCamRot, t);

            isMove = t < 1f;
            yield return null;
        }

        InstalationSetEnable(false);

        _playerCon.SetPlayerCamEnable(true);        
        JackUtils.ControllEnabled(cam, false);
        JackUtils.ControllActive(cam.gameObject, false);

        // Time scale is set back to 1, not to any value it had before the cutscene.
        Time.timeScale = 1f;

        ViewController.ShowViewItem("UI/InGame");

        if (_con != null)
            _con.OnAnimSceneAction();
    }

    /// <summary>
    /// Called by an animation event; any string other than "end" is ignored.
    /// </summary>
    public void OnCallEvent(string str)
    {
        if (str == "end")
            StartCoroutine(ReadyCamToGame());
    }
}
