using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main hint class.
/// Adding of any functionality for hints should be added here
/// </summary>
public class HintFR : Hint //this hints supports mutiple cameras, one for each possiable door. It will automatic choose the camera closest to the locked door based on area sensor
{
    /// <summary>
    /// Locked item whose nearest camera is shown by the hint.
    /// </summary>
    public Transform trItem;
    public List<Transform> cams;

    /// <summary>
    /// Entry is decided only by these boxes; the base boxArea is not tested in Check here.
    /// </summary>
    public List<BoxCollider> boxAreas;  //Each boxArea should be a propery subset of the main boxArea ie defined within the main hint boxArea. the main one prevents it activated when coming from behind or the same effect.

    protected bool PlayerInsideBoxAreas()
    {
        bool pInside = false;
			
		foreach (var boxArea in boxAreas)
        {
            // Any single box containing the player is enough.
            if(JackUtils.PointInsideBox(_pCon.transform.position, boxArea))
        	{
				pInside = true;
				break;
			}
        }

        return pInside;
    }

    /// <summary>
    /// Picks the camera whose marker is nearest trItem by squared distance, e.g. markers 3 and 5
    /// units away give the 3-unit one; null when trItem or cams is missing or empty.
    /// </summary>
    public Transform GetCameraForItem()
    {
        Transform bestCam = null;
        if (trItem != null && cams != null && cams.Count > 0)  //shows nearest camera that is closest to the locked object
        {
            bestCam = cams[0];
            Vector3 bestDelta = trItem.position - CamMarkerPos(bestCam);
            Vector3 deltaNew = Vector3.zero;
            foreach (var cam in cams)
            {
                deltaNew = trItem.position - CamMarkerPos(cam);
                if (deltaNew.sqrMagnitude < bestDelta.sqrMagnitude)
                {
                    bestDelta = deltaNew;
                    bestCam = cam;
                }
            }
        }
        return bestCam;
    }

    /// <summary>
    /// Uses the first child as the camera's distance marker; GetChild throws when t has no children
    /// rather than returning null.
    /// </summary>
    public Vector3 CamMarkerPos(Transform t)
    {
        Transform mark = t.GetChild(0);
        return (mark != null) ? mark.position : t.position;
    }

    /// <summary>
    /// Same enter and exit logic as Hint.Check, with only the inside test changed.
    /// </summary>
    public override void Check()
    {
        bool pInside = PlayerInsideBoxAreas();     //this should be the only change in this class
        pInside = pInside && isNeedToShow && _pCon.gameObject.activeInHierarchy;

        HintGui gui = HintGui.inst;

        if (pInside != isInside)
        {
            if (pInside && gui != null)
            {
                gui.OnHintAreaEnter(this);
            }
            if (!pInside && gui != null)
            {
                gui.OnHintAreaExit(this);
            }
        }


        if (pInside != isInside)
        {
            if (pInside && isNeedToShow && gui != null)
            {
                gui.OnHintAreaEnter(this);
            }
        }

        if ((pInside != isInside && !pInside) || (!isNeedToShow && isInside))
        {
            if (gui != null)
            {
                gui.OnHintAreaExit(this);
            }
        }

        isInside = pInside;
    }
}
