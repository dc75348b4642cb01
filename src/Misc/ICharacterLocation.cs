/*
 * Anything whose floor Location can be both read and changed.
 */
namespace Misc
{
    public interface ICharacterLocation
    {
        Location Location { get; set; }
    }
}
