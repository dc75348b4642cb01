/// <summary>
/// View item that resets the in-game movement joystick each time it shows.
/// </summary>
public class OverEmptyUi : ViewItemBehaviour
{
    public override void OnReset() {}

    public override void OnShow()
    {
        InGameUi.inst.movingController.ResetJoystick();
    }

    public override void OnHide() {}
}
