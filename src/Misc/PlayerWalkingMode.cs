/*
 * Picks the player's speed: Crouch uses PlayerConfig.CrouchSpeed, Walk uses WalkSpeed.
 */
namespace Misc
{
    public enum PlayerWalkingMode
    {
        Walk,
        Crouch
    }
}
