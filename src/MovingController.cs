/*
 * An on-screen joystick. Pressing moves the background to the touch point. Dragging places the
 * knob and turns its local offset into an input vector clamped to length 1. Releasing clears the
 * vector and recenters both images. GetHorizontal and GetVertical return the components of that
 * vector, falling back to Unity's input axes when a component is exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Misc;
using Zenject;

public class MovingController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    [SerializeField]
    private Image _joystickBackgroundImage;

    [SerializeField]
    private Image _joystickImage;

    /// <summary>
    /// Captured in Start. ResetJoystick checks wasStart, so a call before Start does not move the
    /// background to an unset position.
    /// </summary>
    private Vector3 _joystickBacgroundImageStartPosition;
    private Vector2 _inputVector;

    private bool wasStart;

    private void Awake()
    {
        if (_joystickBackgroundImage == null || _joystickImage == null)
        {
            throw new Boo.Lang.Runtime.RuntimeException("Missed joystick components in inspector");
        }
    }

    private void Start()
    {        
        _joystickBacgroundImageStartPosition = _joystickBackgroundImage.rectTransform.position;
        wasStart = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        DragPointer(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 pos;

        // The background jumps to the touch only when the screen point maps onto this object's
        // rect plane.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out pos ))
            _joystickBackgroundImage.rectTransform.position = eventData.position;

        DragPointer(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {        
        _inputVector = Vector3.zero;
        _joystickBackgroundImage.rectTransform.position = _joystickBacgroundImageStartPosition;
        _joystickImage.rectTransform.anchoredPosition = Vector3.zero;
    }

    public void ResetJoystick()
    {        
        if (!wasStart)
        {
            return;
        }
            

        _inputVector = Vector3.zero;      
        _joystickBackgroundImage.rectTransform.position = _joystickBacgroundImageStartPosition;
        _joystickImage.rectTransform.anchoredPosition = Vector3.zero;
    }

    private void DragPointer(PointerEventData eventData)
    {
        Vector2 pos;        

        // If the point cannot be mapped, the previous input vector stays in place.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(_joystickBackgroundImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
            return;

        // The offset is negated, and any offset longer than 1 local unit is normalized. Example: a
        // knob offset of (30, 40) gives (-30, -40), magnitude 50, which becomes (-0.6, -0.8).
        _inputVector = new Vector2(-pos.x , -pos.y);
        _inputVector = _inputVector.magnitude > 1 ? _inputVector.normalized : _inputVector;

        VisualizeMovingJoystick(pos);
    }

    private void VisualizeMovingJoystick(Vector2 position)
    {
        _joystickImage.rectTransform.anchoredPosition = position;
    }

    public float GetHorizontal()
    {
        // Only an exact zero falls back, so a purely vertical drag lets the keyboard axis supply
        // the horizontal value.
        if (_inputVector.x == 0)
            return Input.GetAxis("Horizontal");

        return _inputVector.x;      
    }

    public float GetVertical()
    {
        if (_inputVector.y == 0)
            return Input.GetAxis("Vertical");

        return _inputVector.y;     
    }
}
