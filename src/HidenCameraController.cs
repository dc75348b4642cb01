using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

/// <summary>
/// Drag-to-look for a hiding place's camera: horizontal drag turns it around world up, vertical
/// drag pitches it within PlayerConfig's cameraViev limits.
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
        var euler = CurrentCamera.transform.eulerAngles;
        var limits = _playerConfig.cameraViev;
        var pitch = Mathf.Clamp(Mathf.DeltaAngle(0, euler.x) - eventData.delta.y * speed, limits.GetVerticalMaxUp - 360, limits.GetVerticalMaxDown);
        CurrentCamera.transform.eulerAngles = new Vector3(pitch, euler.y + eventData.delta.x * speed, euler.z);
    }
}
