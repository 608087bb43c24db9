/*
 * Delegate type for event handlers that take no arguments and return nothing.
 */
namespace AnalytiAll
{
    public delegate void EmptyEventHandler();
}
