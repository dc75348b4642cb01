/*
 * Forwards event strings to the assigned AnimScene and plays this object's AudioSource when one is
 * attached.
 */
using UnityEngine;


public class AnimCallback : MonoBehaviour
{
    public AnimScene animScene;

    AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void CallEvent(string str)
    {
        animScene.OnCallEvent(str);
    }

    public void PlayAudioSource()
    {
        // Null when Start found no AudioSource.
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }
}
