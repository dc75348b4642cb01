/// <summary>
/// Receives the messages that AnimConfirmation sends on animator state enter and exit.
/// </summary>
public interface IAnimConfirmable
{
    void AnimConfirm(AnimConfirmation.SendMessInfo info);
}
