using Controllers;
using Managers;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using Zenject;

/// <summary>
/// The player's body: moves from the on-screen joystick, keeps the item or door it stands at as the
/// current one, and hides in or leaves a hiding place.
/// </summary>
public class PlayerController : CreatureController<Controllers.Model.Player>
{
    public Camera[] cams;

    [SerializeField] private Transform _groundChecker;
    [SerializeField] private StepsImitation _stepsImitation;

    [Inject] private PlayerConfig _playerConfig;
    [Inject] private HandsController _hands;
    [Inject] private StepmotherController _stepmotherController;
    [Inject] private ButtonManager _buttonManager;

    private CommonItemController _currentItem;
    private DoorScript _currentDoor;
    private HiddingPlaceScript _placeToHide;
    private bool _active = true;

    /// <summary>
    /// False while hidden or dead. The object itself always stays active, because the enemy's
    /// sight ray has to keep hitting it. Each change shows the buttons of what the player stands
    /// at, so a respawn in a trigger gets them back.
    /// </summary>
    public bool Active
    {
        get => _active;
        set { _active = value; ShowCurrentButtons(); }
    }
    public Vector3 GroundCheckerPosition => _groundChecker.position;
    public PlayerWalkingMode WalkingMode { get; private set; }

    public void SetWalkingMode(PlayerWalkingMode mode)
    {
        WalkingMode = mode;
    }

    public void SetPlayerCamEnable(bool value)
    {
        cams[0].enabled = value;
        var listener = cams[0].GetComponent<AudioListener>();
        if (listener != null)
        {
            listener.enabled = value;
        }
    }

    private void Update()
    {
        if (!Active || GlobalVariables.GameEnded || Time.timeScale == 0)
        {
            _stepsImitation.Stop();
            return;
        }

        var h = InGameUi.inst.movingController.GetHorizontal();
        var v = InGameUi.inst.movingController.GetVertical();
        if (h == 0 && v == 0)
        {
            _stepsImitation.Stop();
            return;
        }

        // The first move of a new game is what lets the stepmother start her entrance.
        if (GlobalVariables.GameJustStarted)
        {
            GlobalVariables.GameJustStarted = false;
            _stepmotherController.Enterrogate();
        }

        var move = transform.right * h + transform.forward * v;
        move.y = 0;
        var speed = WalkingMode == PlayerWalkingMode.Crouch ? _playerConfig.CrouchSpeed : _playerConfig.WalkSpeed;
        transform.position += move * speed * Time.deltaTime;

        if (PlayerStepsFeature.inst.isEnabled)
            _stepsImitation.SetWalkDelay();
        else
            _stepsImitation.Stop();
    }

    private void OnTriggerEnter(Collider other)
    {
        var item = other.GetComponent<CommonItemController>();
        var door = other.GetComponent<DoorScript>();
        if (item is HiddingPlaceScript place) { _placeToHide = place; }
        else if (item != null && item != _hands.Item) { _currentItem = item; }
        if (door != null) { _currentDoor = door; }
        if ((item != null && (item == _currentItem || item == _placeToHide)) || door != null) { ShowCurrentButtons(); }
    }

    /// <summary>
    /// Ignored while hidden or dead, so switching a hiding place's trigger off cannot take away the
    /// button for leaving it. Whatever is still current gets its buttons back.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!Active) { return; }
        var item = other.GetComponent<CommonItemController>();
        var door = other.GetComponent<DoorScript>();
        var leftItem = item != null && item == _currentItem;
        var leftPlace = item != null && item == _placeToHide;
        var leftDoor = door != null && door == _currentDoor;
        if (!leftItem && !leftPlace && !leftDoor) { return; }

        if (leftItem) { _currentItem = null; }
        if (leftPlace) { _placeToHide = null; }
        if (leftDoor) { _currentDoor = null; }
        ShowCurrentButtons();
    }

    /// <summary>
    /// Items and doors show their buttons for the current ones only, and none while hidden or dead;
    /// the hiding place the player stands in shows its button beside them. The held item's drop and
    /// action buttons stay.
    /// </summary>
    private void ShowCurrentButtons()
    {
        _buttonManager.Disable(typeof(PickUpBtn));
        _buttonManager.Disable(typeof(HidePlayerBtn));
        _buttonManager.Disable(typeof(DoorBtn));
        if (!_hands.HasItem)
        {
            _buttonManager.Disable(typeof(DropBtn));
            _buttonManager.Disable(typeof(ActionBtn));
        }
        if (!Active) { return; }
        if (_placeToHide != null) { _placeToHide.Execute(); }
        if (_currentItem != null) { _currentItem.Execute(); }
        if (_currentDoor != null) { ShowDoorBtn(_currentDoor); }
    }

    private void ShowDoorBtn(DoorScript door)
    {
        ((DoorBtn)_buttonManager.Get(typeof(DoorBtn)))._door = door;
        _buttonManager.Enable(typeof(DoorBtn));
    }

    /// <summary>
    /// Does nothing when the current object is not an item or the hands are already full.
    /// </summary>
    public void PickUpItem()
    {
        var item = _currentItem as ItemController;
        if (item == null || _hands.HasItem) { return; }
        _hands.PickUpItem(item);
        _currentItem = null;
    }

    public void ThrowItem()
    {
        _hands.ThrowItem();
    }

    public bool Interact()
    {
        if (_currentItem is ActionObject actionObject && actionObject != null)
        {
            actionObject.Interact();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides in the place the player stands in, which stays set while hidden because leaving a
    /// trigger is ignored then. Model.HiddingPlace is kept, since HidePlayerBtn reads it right
    /// after; IsHidden is set before GetIn, which reads it.
    /// </summary>
    public void Hide(bool seen)
    {
        Model.IsHidden = !seen;
        Active = false;
        _stepsImitation.Stop();
        _placeToHide.GetIn();
        SetPlayerCamEnable(false);
    }

    public void UnHide()
    {
        if (_placeToHide != null)
        {
            _placeToHide.GetOut();
        }
        Model.IsHidden = false;
        Active = true;
        SetPlayerCamEnable(true);
    }
}
