/*
 * Which match to take: the first, the last or all of them.
 */
namespace RalreTia.Http
{
    public enum InstanceType
    {
        First,
        Last,
        All
    }
}
