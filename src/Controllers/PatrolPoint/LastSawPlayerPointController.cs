namespace Controllers.PatrolPoint
{
    /// <summary>
    /// The point kept where the player was last seen; its object must be named "LastPlayerSawPoint"
    /// so PatrolPointsManager leaves it out of the patrol list.
    /// </summary>
    public class LastSawPlayerPointController : Misc.MotherPatrolPointController
    {
    }
}
