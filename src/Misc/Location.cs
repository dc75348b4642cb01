/*
 * The two floors a patrol point or character can be on.
 */
namespace Misc
{
    public enum Location
    {
        FirstFloor,
        SecondFloor
    }
}
