/*
 * Declares a delegate type for handlers that take no arguments and return nothing.
 */
namespace Selnotor.Harvest.General
{
    public delegate void LokaEventHandler();
}
