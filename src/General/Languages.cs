/*
 * Enumerates four languages with fixed integer values zero through three.
 */
namespace Selnotor.Harvest.General
{
    public enum Languages
    {
        English = 0,
        German = 1,
        Russian = 2,
        French = 3
    }
}
