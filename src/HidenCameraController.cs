using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

/// <summary>
/// Drag-to-look for a hiding place's camera: horizontal drag turns it around world up, vertical
/// drag pitches it.
/// </summary>
public class HidenCameraController : MonoBehaviour, IDragHandler
{
    [Inject]
    private PlayerConfig _playerConfig;

    public Camera CurrentCamera { get; set; }

    public void OnDrag(PointerEventData eventData)
    {
        if (CurrentCamera == null)
            return;

        float speed = _playerConfig.CameraRotationSpeed * Time.deltaTime;
        var camTransform = CurrentCamera.transform;
        camTransform.Rotate(Vector3.up, eventData.delta.x * speed, Space.World);
        camTransform.Rotate(Vector3.right, -eventData.delta.y * speed);
    }
}
