/*
 * Turns drag input into looking around. Horizontal drag yaws the player object and vertical drag
 * pitches the main camera. After each drag, and once per unscaled second in FixedUpdate, the pitch
 * is pulled back inside the configured up and down limits. The limits are compared with
 * eulerAngles.x, which Unity reports in 0..360, so looking down gives small positive values and
 * looking up gives values just under 360.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using UnityEngine.UI;
using Misc;


public class CameraRotateController : MonoBehaviour ,IDragHandler {

    [Inject]
    private PlayerController _playerController;

    [Inject]
    private PlayerConfig _playerConfig;

    private Transform _cameraTransform;
	private float _rotateVertical = 0;
	private float _rotateHorizontal = 0;
    /// <summary>
    /// 180 splits that range: pitch below it is treated as looking down, pitch above it as looking
    /// up.
    /// </summary>
    private const float CameraMiddleOfDeadZone = 180;
    public float lastCheck = 0;
    
    private void Start()
    {
        _cameraTransform = Camera.main.transform;
    }

    void FixedUpdate()
    {
        // The once-per-second check also catches pitch changes made without a drag.
        if (Time.unscaledTime > lastCheck + 1)
        {
            lastCheck = Time.unscaledTime;
            ReturnCameraToLimitPoint(_cameraTransform.eulerAngles.x);
        }
    }

    private void ReturnCameraToLimitPoint(float currentCamPosition)
    {
        //return Camera to limits angels in case of using slider
        if (currentCamPosition > _playerConfig.cameraViev.GetVerticalMaxDown && currentCamPosition < CameraMiddleOfDeadZone)
        {
            // Example: with a down limit of 60 and a pitch of 75, the camera is rotated by -15
            // back to 60.
            var distanceFromLimitPoint = currentCamPosition - _playerConfig.cameraViev.GetVerticalMaxDown;
            _cameraTransform.Rotate(Vector3.right, -distanceFromLimitPoint);
        }

        if (currentCamPosition < _playerConfig.cameraViev.GetVerticalMaxUp && currentCamPosition > CameraMiddleOfDeadZone)
        {
            // Example: with an up limit of 300 and a pitch of 280, the camera is rotated by +20 up
            // to 300.
            var distanceFromLimitPoint = _playerConfig.cameraViev.GetVerticalMaxUp - currentCamPosition;
            _cameraTransform.Rotate(Vector3.right, distanceFromLimitPoint);
           

        }
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (GlobalVariables.GameEnded)
            return;

		MoveCamera(eventData);
    }


    private void MoveCamera(PointerEventData eventData)
    {
		// The pixel delta is scaled by the configured speed and the frame time.
		_rotateHorizontal = eventData.delta.x * _playerConfig.CameraRotationSpeed * Time.deltaTime;
        _rotateVertical = eventData.delta.y * _playerConfig.CameraRotationSpeed * Time.deltaTime;

		_playerController.transform.Rotate(Vector3.up, _rotateHorizontal);
		_cameraTransform.Rotate(Vector3.right, -_rotateVertical);

        ReturnCameraToLimitPoint(_cameraTransform.eulerAngles.x);
    }

}
