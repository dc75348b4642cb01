/*
 * Declares an empty JackMonoBehaviour subclass that adds no members of its own.
 */
using UnityEngine;

public class TrigFallObject : JackMonoBehaviour
{

    
}
