/*
 * Holds a static inst field that nothing here assigns, plus an empty Awake and an empty
 * video-success handler.
 */
using Controllers;
using UnityEngine;
using UnityEngine.UI;

public class JackGuiDummy : MonoBehaviour
{
    public static JackGuiDummy inst;

    // Use this for initialization
    void Awake()
    {
        
    }


    public void OnRespVideoSucces()
    {
        
    }
}
