using UnityEngine;
using Controllers;

//Сесь триггер позволяет игроку открыть дверь за спиной
[RequireComponent(typeof(Collider))]
public class OnPlayerTriggDoorSpace : MonoBehaviour
{
    public EnterenceController door;
    public GameObject player;
    private void OnTriggerEnter(Collider other)
    {
        // Only the exact player object counts, not other colliders or child objects.
        if (other.gameObject == player) {
            door.OpenDoor(Vector3.zero);
        }
    }
}
