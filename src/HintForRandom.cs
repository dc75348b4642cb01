/*
 * Holds a list of randomly placed items, each with candidate cameras, and stays registered with
 * the HintGuiForRandom singleton from Start until OnDestroy. The GUI stores the index of the first
 * item still needing a hint in currItem. It then asks GetCameraForItem for the camera nearest that
 * item. DisableHintFor switches items off as they are dealt with.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Controllers;

public class HintForRandom : MonoBehaviour
{
    [Serializable]
    public class ItemInfo
    {
        public Transform trItem;
        public List<Transform> camList;

        [System.NonSerialized] public bool isNeedToShow = true;
    }

    [System.NonSerialized] public bool isNeedVideo = true;

    public List<ItemInfo> itemInfos;

    /// <summary>
    /// Marks every entry whose trItem is this item's transform; no match leaves the list unchanged.
    /// With no entry left to show, the hint leaves HintGuiForRandom and its icon hides.
    /// </summary>
    public void DisableHintFor(ItemController itCon)
    {
        Transform tr = itCon.transform;
        ItemInfo itInfo = null;
        foreach (var info in itemInfos)
        {
            if (info.trItem == tr)
            {
                itInfo = info;
                itInfo.isNeedToShow = false;
            }
        }
        if (!itemInfos.Exists(info => info.isNeedToShow))
            HintGuiForRandom.inst.OnHintAreaExit(this);
    }

    [System.NonSerialized] public int currItem;

    /// <summary>
    /// Returns null for an out-of-range index, such as the -1 that FindIndex gives when no item
    /// needs showing, and for a missing item or an empty camera list. Squared distances pick the
    /// nearest camera; on a tie the earlier camera stays.
    /// </summary>
    public Transform GetCameraForItem(int indx)
    {
        Transform bestCam = null;
        ItemInfo itInfo = (0 <= indx && indx < itemInfos.Count) ? itemInfos[indx] : null;
        if(itInfo != null && itInfo.trItem != null && itInfo.camList != null && itInfo.camList.Count > 0)
        {
            bestCam = itInfo.camList[0];
            Vector3 bestDelta = itInfo.trItem.position - bestCam.position;
            Vector3 deltaNew = new Vector3();
            foreach(var cam in itInfo.camList)
            {
                deltaNew = itInfo.trItem.position - cam.position;
                if (deltaNew.sqrMagnitude < bestDelta.sqrMagnitude)
                {
                    bestDelta = deltaNew;
                    bestCam = cam;
                }
            }
        }
        return bestCam;
    }

    void Start()
    {
        HintGuiForRandom.inst.OnHintAreaEnter(this);
    }

    void OnDestroy()
    {
        HintGuiForRandom.inst.OnHintAreaExit(this);
    }
}
