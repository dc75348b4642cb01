/*
 * A lazily created singleton that decides on each Check call whether the stepmother detects the
 * player and how loud her speech and steps are. Init must run first; until then Check returns at
 * once. One raycast from the stepmother's view point toward the player's view point decides line
 * of sight. The height difference decides whether the two are on the same level. Detection is on
 * if the player is within feel distance, active and in sight, or within the view angle, in sight
 * and not hidden.
 */
using UnityEngine;
using Zenject;

public class DetectMan
{
    private static DetectMan _inst;

    public static DetectMan inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new DetectMan();
            }

            return _inst;
        }
    }

    public DetectMan()
    {

    }

    private StepmotherController _stepmotherController;
    private PlayerController _playerController;


    private Vector3 StepmotherPointPosition { get { return _stepmotherController.ViewPoint.position; } }
    private Vector3 PlayerPointPosition { get { return _playerController.ViewPoint.position; } }


    bool isInited;
    public void Init(StepmotherController stepmotherController, PlayerController playerController)
    {
        _stepmotherController = stepmotherController;
        _playerController = playerController;

        isInited = true;
    }

    public void Check()
    {
        if (!isInited)
            return;

        Vector3 dist = StepmotherToPlayerVector();
        // Example: dist.y = -2.5 means the player is below; any difference within ±1 counts as the
        // same level.
        var isPlayerBelow = dist.y < - 1f;  //  dist.y отвечает за расстояние между ними по высоте     
        var isPlayerAbove = dist.y > 1f;  //  dist.y отвечает за расстояние между ними по высоте     
        var isSamePlaneLevelWithSM = !isPlayerBelow && !isPlayerAbove;


        // Angle between the stepmother's facing and the direction to the player, from 0 to 180
        // degrees.
        float angle = Vector3.Angle(dist, _stepmotherController.ViewPoint.forward);
        RaycastHit hit = GetRaycastHit(dist);



        // Same level or in sight gives full volume. Otherwise speech is cut to 0.07, and steps
        // drop to 0.5 only when the player is above. If the player is below and out of sight, the
        // step volume keeps its previous value.
        if (isSamePlaneLevelWithSM || IsPlayerHitted(hit))
        {
            _stepmotherController.SetSpeachCut(1f);
            _stepmotherController.SetStepsVolume(1f);
        }
        else
        {
            _stepmotherController.SetSpeachCut(0.07f);
            
            if(isPlayerAbove)
            {
                _stepmotherController.SetStepsVolume(0.5f);
            }
        }


        // The result of this call is not used.
        IsPlayerHitted(hit);


        if (IsStepMotherFeelPlayer(ref dist, ref hit))
        {
            _stepmotherController.Model.IsPlayerDetectingNow = true;
        }
        else
        if (_stepmotherController.IsPlayerInViewRadius(angle))
        {
            if (IsPlayerHitted(hit) && !_playerController.Model.IsHidden)
            {
                _stepmotherController.Model.IsPlayerDetectingNow = true;
            }
            else
            {
                _stepmotherController.Model.IsPlayerDetectingNow = false;
            }
        }
        else
        {
            _stepmotherController.Model.IsPlayerDetectingNow = false;
        }

        Debug.DrawRay(StepmotherPointPosition, dist, _stepmotherController.Model.IsPlayerDetectingNow ? Color.magenta : Color.green);
    }

    private bool IsStepMotherFeelPlayer(ref Vector3 dist, ref RaycastHit hit)
    {
        return _stepmotherController.AtFeelDistance(dist.magnitude) 
            && _playerController.Active 
            && IsPlayerHitted(hit);
    }    

    private bool IsPlayerHitted(RaycastHit hit)
    {
        // The hit always has a collider, because GetRaycastHit throws when nothing is hit. Only a
        // collider on the player's own GameObject counts; a collider on a child does not.
        return hit.collider.gameObject == _playerController.gameObject;
    }

    private RaycastHit GetRaycastHit(Vector3 stepmotherToPlayerVector)
    {
        RaycastHit hit;
        // The ray has no length limit and uses the default layer mask, so the first collider in
        // the way decides.
        var isHitted = Physics.Raycast(StepmotherPointPosition, stepmotherToPlayerVector, out hit);

        // A miss throws instead of returning an empty hit.
        if (isHitted == false)
            throw new Boo.Lang.Runtime.RuntimeException("Player should be alwayes hitted by raycast, if there no objects on raycast path");

        return hit;
    }
    
    private Vector3 StepmotherToPlayerVector()
    {
        return PlayerPointPosition - StepmotherPointPosition;
    }
}
