/*
 * Activates controllable while target is inside this trigger and deactivates it when target
 * leaves; any other collider is only logged.
 */
using UnityEngine;

public class TriggerShowWhenInside : MonoBehaviour {
    public GameObject target;
    public GameObject controllable;

    private void OnTriggerEnter(Collider other) {
        Debug.Log(name + " OnTriggerEnter");
        if (other.gameObject == target) {
            JackUtils.ControllActive(controllable,true);
        }
    }
    private void OnTriggerExit(Collider other) {
        Debug.Log(name + " OnTriggerExit");
        if (other.gameObject == target) {
            JackUtils.ControllActive(controllable,false);
        }
    }
}
