/// <summary>
/// View item whose reset, show and hide hooks all do nothing.
/// </summary>
public class RespVideoAskUi : ViewItemBehaviour
{
    public override void OnReset() {}
    public override void OnShow() {}
    public override void OnHide() {}

}
