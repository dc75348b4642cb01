using System;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerConfig", menuName = "Config/Player config")]
public class PlayerConfig : ScriptableObject
{
    /// <summary>
    /// Pitch limits as Transform.eulerAngles.x reads them (0..360): looking down runs from 0 up to
    /// max down, looking up from 360 down to max up.
    /// </summary>
    [Serializable]
    public class CameraViev
    {
        [SerializeField] private float _verticalMaxDown = 60f;
        [SerializeField] private float _verticalMaxUp = 300f;

        public float GetVerticalMaxDown => _verticalMaxDown;
        public float GetVerticalMaxUp => _verticalMaxUp;
    }

    public float CameraRotationSpeed;
    public float WalkSpeed;
    public float CrouchSpeed;
    public CameraViev cameraViev = new CameraViev();
}
