/*
 * Decides once, after waiting skipUpdatesBeforeControlling frames, whether this GameObject is
 * active, based on the current difficulty and the matching show flag.
 */
using UnityEngine;
using System.Collections;

public class EnableForDifficulty : MonoBehaviour
{
    public bool showForGhost = true;
    public bool showForEasy = true;
    public bool showForNormal = true;
    public bool showForHard = true;

    public int skipUpdatesBeforeControlling;

    IEnumerator Start()
    {

        for (int i = 0; i < skipUpdatesBeforeControlling; i++)
        {
            yield return null;
        }

        // Starts hidden, so a difficulty matching none of the four checks deactivates the object.
        // Example: on Hard with showForHard false, the object is hidden.
        bool activeVal = false;

        if (Difficulty.Get() is Difficulty.Ghost && showForGhost)
        {
            activeVal = true;
        }

        if (Difficulty.Get() is Difficulty.Easy && showForEasy)
        {
            activeVal = true;
        }

        if (Difficulty.Get() is Difficulty.Normal && showForNormal)
        {
            activeVal = true;
        }

        if (Difficulty.Get() is Difficulty.Hard && showForHard)
        {
            activeVal = true;
        }


        JackUtils.ControllActive(this.gameObject, activeVal);
    }
}
