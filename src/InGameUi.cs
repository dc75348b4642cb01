/// <summary>
/// Holds the in-game controls; OnReset, which runs before any view is shown, publishes this object
/// as the static inst.
/// </summary>
public class InGameUi : ViewItemBehaviour
{
    public static InGameUi inst;

    public MovingController movingController;
    public Unity.ActionObjects.ActionBtn actionBtn;
    public Unity.HidePlayerBtn hideBtn;
    public Unity.ShowPlayerBtn showBtn;
    public HidenCameraController hidenCamController;

    public override void OnReset()
    {
        inst = this;
    }
}
