/// <summary>
/// Told by AnimScene once a cutscene has ended and control is back with the player.
/// </summary>
public interface IAnimSceneConfirmable
{
    void OnAnimSceneAction();
}
