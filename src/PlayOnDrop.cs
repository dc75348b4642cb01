/*
 * Plays the AudioSource when this object collides with something tagged Floor, FloorB or Grass,
 * unless makeSound is off; any other tag stays silent.
 */
using UnityEngine;

public class PlayOnDrop : MonoBehaviour
{
    public bool makeSound = true;
    public AudioSource source;

    private void OnCollisionEnter(Collision other)
    {
        if (!makeSound) {
            return;
        }
        string tag = other.gameObject.tag;
        switch (tag) {
            case "Floor": {
                source.Play();
            } break;
            case "FloorB": {
                source.Play();
            } break;
            case "Grass": {
                source.Play();
            } break;
        }
    }
}
