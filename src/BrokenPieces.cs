/*
 * Deactivates the listed pieces one at a time in scaled time. With the defaults and four pieces,
 * they disappear at 3, 3.5, 4 and 4.5 s after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BrokenPieces : MonoBehaviour
{
    public float hideWait = 3f;
    public float hideDelay = 0.5f;

    public List<GameObject> pieces;


    private float start;

    private void Start()
    {
        start = Time.time;
        StartCoroutine(HidePieces());
    }

    IEnumerator HidePieces()
    {
        yield return new WaitForSeconds(hideWait);

        foreach (var item in pieces)
        {
            JackUtils.ControllActive(item, false);
            yield return new WaitForSeconds(hideDelay);
        }
    }
}
